/*
 * Operators for string criteria. Only Equal, at 0, is defined.
 */
namespace FendaVia.Renrivan
{
    public enum StringCriteriaOperator 
    {
        Equal = 0,
    }
}
