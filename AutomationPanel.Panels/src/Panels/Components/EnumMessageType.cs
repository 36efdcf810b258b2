/*
 * Defines two message kinds, each paired with a display-name resource key in PanelsResources.
 */
using System;
using Console.Shared;

namespace Console.Panels.Components
{
    public enum EnumMessageType
    {
        [DisplayNameLocalized(typeof(PanelsResources), "MESSAGE_TYPE_MAILSLOT")]
        Mailslot,
        [DisplayNameLocalized(typeof(PanelsResources), "MESSAGE_TYPE_PYTHON")]
        PythonScript
    }
}
