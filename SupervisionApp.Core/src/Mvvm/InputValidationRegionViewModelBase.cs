/*
 * Gives WPF bindings validation through INotifyDataErrorInfo. Validate reads the
 * ValidationAttributes on the runtime class's property by reflection and runs them with
 * Validator.TryValidateValue. It then stores or clears that property's messages and raises
 * ErrorsChanged, so the binding asks GetErrors again.
 */
using Prism.Regions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace SupervisionApp.Core.Mvvm
{
    /// <summary>
    /// Checks a property's value against its DataAnnotations and keeps the errors for the view.
    /// </summary>
    public class InputValidationRegionViewModelBase : RegionViewModelBase, INotifyDataErrorInfo
    {
        /// <summary>
        /// Holds an entry only for a property that currently fails, never an empty list, so
        /// HasErrors is true exactly while some property has messages.
        /// </summary>
        private readonly Dictionary<string, List<string>> Errors = new Dictionary<string, List<string>>();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => Errors.Count > 0;

        public InputValidationRegionViewModelBase(IRegionManager regionManager) : base(regionManager)
        {
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // A null or unknown name gives an empty sequence rather than null.
            return propertyName != null && Errors.TryGetValue(propertyName, out var errors) ? errors : Enumerable.Empty<string>();
        }

        /// <summary>
        /// Returns whether the value is valid for the property, and keeps its errors if not.
        /// </summary>
        protected bool Validate(string propertyName, object value)
        {
            var results = new List<ValidationResult>();
            // GetType() looks on the runtime subclass. The name must be one of its public
            // properties, because a missing one makes GetProperty return null and this line throw.
            var attributes = GetType().GetProperty(propertyName).GetCustomAttributes<ValidationAttribute>(true);
            // DisplayName is the raw property name, so Required on a Name property yields "The
            // Name field is required."
            Validator.TryValidateValue(value, new ValidationContext(this) { MemberName = propertyName, DisplayName = propertyName }, results, attributes);
            if (results.Count > 0)
            {
                Errors[propertyName] = results.Select(result => result.ErrorMessage).ToList();
            }
            else
            {
                Errors.Remove(propertyName);
            }
            // Raised on every call, even when the stored messages did not change.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            return results.Count == 0;
        }
    }
}
