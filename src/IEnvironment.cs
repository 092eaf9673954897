/*
 * Wraps the current directory and System.Environment special-folder paths behind an interface.
 */
namespace FendaVia.Renrivan
{
    public interface IEnvironment
    {
        string CurrentDirectory { get; set; }

        string GetFolderPath(System.Environment.SpecialFolder folder);
    }
}
