namespace MibeBex.Behaviors
{
    /// <summary>
    /// Valid when the password has at least 6 characters.
    /// </summary>
    public class PasswordValidatorBehavior : ValidatorBehavior
    {
        protected override bool Check(string text)
        {
            return text.Length >= 6;
        }
    }
}
