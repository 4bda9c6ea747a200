/*
 * A selectable service level with name and cost text. Id is a new GUID string created once per
 * instance, and Selected raises a change notification only when its value actually changes.
 */
using TALRETRA.Guardian.Common.ViewModels;
using System;

namespace TALRETRA.Guardian.Common.Models
{
    public class ServiceLevel : NotifyPropertyChangedBase
    {
        private bool _selected;

        public string Name { get; set; }

        public String Cost { get; set; }

        public String Id { get; } = Guid.NewGuid().ToString();

        public bool Selected
        {
            set
            {
                if (_selected != value)
                {
                    _selected = value;

                    OnPropChanged("Selected");
                }
            }

            get
            {
                return _selected;
            }
        }
    }
}
