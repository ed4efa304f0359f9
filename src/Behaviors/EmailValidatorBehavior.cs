using System.Text.RegularExpressions;

namespace MibeBex.Behaviors
{
    /// <summary>
    /// Valid when the text is one address of the form name@domain.tld.
    /// </summary>
    public class EmailValidatorBehavior : ValidatorBehavior
    {
        const string EmailRegex = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

        protected override bool Check(string text)
        {
            return Regex.IsMatch(text, EmailRegex);
        }
    }
}
