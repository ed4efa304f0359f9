namespace MibeBex.Behaviors
{
    /// <summary>
    /// The login and forgot-password entries use the same e-mail rule.
    /// </summary>
    public class EmailValidatorForLoginBehavior : EmailValidatorBehavior
    {
    }
}
