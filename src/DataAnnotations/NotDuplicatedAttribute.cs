namespace FendaVia.Renrivan.DataAnnotations
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    /// <summary>
    /// Attribute to check that a collection doesn't containn duplicated elements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed class NotDuplicatedAttribute : ValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotDuplicatedAttribute"/> class.
        /// </summary>
        public NotDuplicatedAttribute()
        {
            // The message starts empty and is filled in only when duplicates are found.
            this.ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns><b>true</b> if the specified value passess the validation; otherwise returns false.</returns>
        public override bool IsValid(object value)
        {
            var values = value as IEnumerable;
            if (values == null)
            {
                // Null and values that are not collections pass. A string is a collection of
                // characters, so repeated letters fail.
                return true;
            }

            return this.IsUnique(values);
        }

        #region Private

        /// <summary>
        /// Determines whether the specified collection is unique.
        /// </summary>
        /// <param name="values">The values to validate.</param>
        /// <returns><b>true</b> if the specified value passess the validation; otherwise returns false.</returns>
        private bool IsUnique(IEnumerable values)
        {
            // Items are compared with their own Equals and GetHashCode.
            var hashSet = new HashSet<object>();
            var duplicatedItems = new HashSet<string>();

            foreach (var item in values)
            {
                // Each distinct duplicate is listed once, however many times it repeats.
                if (!hashSet.Add(item))
                {
                    if (item != null)
                    {
                        duplicatedItems.Add(item.ToString());
                    }
                    else
                    {
                        // A repeated null is listed with the placeholder text, since it has no
                        // ToString.
                        duplicatedItems.Add(DataAnnotationsUIResources.DuplicateWithEmptyValue);
                    }
                }
            }

            if (duplicatedItems.Any())
            {
                // The message lists each duplicate on its own line after a dash. It is stored on
                // the attribute, so it holds the last failure.
                this.ErrorMessage = StringHelper.FormatCurrentCulture(DataAnnotationsUIResources.DuplicateItems, duplicatedItems.Count, Environment.NewLine + "- " + string.Join("," + Environment.NewLine + "- ", duplicatedItems.ToArray()));

                return false;
            }

            return true;
        }

        #endregion
    }
}
