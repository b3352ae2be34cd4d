using System;

namespace FieldSheet.Behaviors
{
    /// <summary>
    /// Raised by CustomDataFormFieldBehavior when its field turns dirty or clean again.
    /// </summary>
    public delegate void IsDirtyChangedEventHandler(object sender, EventArgs e);
}
