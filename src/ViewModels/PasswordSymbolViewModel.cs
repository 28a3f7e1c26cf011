/*
 * Describes one selectable symbol in a password grid, with its position, image, code, count and
 * the order in which it was picked. IsSelected and SelectionOrder notify listeners only when their
 * value really changes. Clone copies all seven values into a new instance, and Equals compares the
 * same seven values, so a clone equals its source until either one changes.
 */
using System;
using System.ComponentModel;

namespace PhantomUI.ViewModels
{
    public class PasswordSymbolViewModel : INotifyPropertyChanged, ICloneable, IEquatable<PasswordSymbolViewModel>
    {
        private bool _isselected;
        private int _selectionorder;

        public int Row { get; set; }

        public int Column { get; set; }

        public string ImagePath { get; set; }

        public string SymbolCode { get; set; }

        public int SymbolCount { get; set; }

        public int SelectionOrder
        {
            get
            {
                return _selectionorder;
            }
            set
            {
                // Assigning the current value raises no event, so setting the same order twice
                // does not refresh bindings.
                if (value != _selectionorder)
                {
                    _selectionorder = value;
                    OnPropertyChanged("SelectionOrder");
                }

            }
        }

        public bool IsSelected
        {
            get
            {
                return _isselected;
            }
            set
            {
                if (value != _isselected)
                {
                    _isselected = value;
                    OnPropertyChanged("IsSelected");
                }

            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public object Clone()
        {
            // The new object starts with no PropertyChanged subscribers, so the initializer's
            // setters notify no one.
            return new PasswordSymbolViewModel()
            {
                Column = this.Column,
                ImagePath = this.ImagePath,
                IsSelected = this.IsSelected,
                SymbolCode = this.SymbolCode,
                Row = this.Row,
                SymbolCount = this.SymbolCount,
                SelectionOrder = this.SelectionOrder
            };
        }

        public bool Equals(PasswordSymbolViewModel other)
        {
            if (other == null)
                return false;

            // The static String.Equals accepts nulls, so two symbols that both have a null path or
            // code still compare equal.
            return (this.Column == other.Column) &&
                (String.Equals(this.ImagePath, other.ImagePath)) &&
                (this.IsSelected == other.IsSelected) &&
                (String.Equals(this.SymbolCode, other.SymbolCode)) &&
                this.Row == other.Row &&
                this.SymbolCount == other.SymbolCount &&
                this.SelectionOrder == other.SelectionOrder;
        }

        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(null, obj)) return false;

            if (ReferenceEquals(this, obj)) return true;

            // The exact type check means a subclass instance never equals a base instance through
            // this overload, though the typed Equals has no such check.
            if (obj.GetType() != this.GetType()) return false;

            return this.Equals(obj as PasswordSymbolViewModel);
        }
    }
}
