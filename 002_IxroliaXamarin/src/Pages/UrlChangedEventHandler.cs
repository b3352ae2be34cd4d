using System;
namespace Ixrolia.Xamarin.Pages 
{
    /// <summary>
    /// An event to fire when the Url is changed.
    /// </summary>
    public delegate void UrlChangedEventHandler(object sender, EventArgs e);
}
