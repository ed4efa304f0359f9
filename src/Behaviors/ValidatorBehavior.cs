/*
 * Base for Entry validators. Each subclass supplies Check, and the base sets IsValid from it on
 * every text change. IsValid starts false and is not computed on attach. An entry that already
 * holds text therefore reads invalid until its text changes.
 */
using Xamarin.Forms;

namespace MibeBex.Behaviors
{
    /// <summary>
    /// Recomputes IsValid from the Entry's text on every change; pages bind IsValid
    /// OneWayToSource into their view model.
    /// </summary>
    public abstract class ValidatorBehavior : BehaviorBase<Entry>
    {
        /// <summary>
        /// Defaults to false, so an untouched entry counts as invalid.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create("IsValid", typeof(bool), typeof(ValidatorBehavior), false);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Never receives null, because OnTextChanged passes an empty string instead.
        /// </summary>
        protected abstract bool Check(string text);

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // A cleared entry yields null text, which is checked as "", so the password rule gives
            // false.
            IsValid = Check(e.NewTextValue ?? string.Empty);
        }
    }
}
