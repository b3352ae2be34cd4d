namespace Ixrolia.Xamarin.Utilities
{
    /// <summary>
    /// Platform Specific Command to hide the Software Keyboard.
    /// </summary>
    public interface IKeyboardUtility
    {
        /// <summary>
        /// Hide the Software Keyboard when it is shown.
        /// </summary>
        void HideKeyboard();
    }
}
