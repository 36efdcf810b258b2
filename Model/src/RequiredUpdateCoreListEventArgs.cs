/*
 * Event data that carries one settable CoreList value to handlers.
 */
using System;

namespace Model
{
    public class RequiredUpdateCoreListEventArgs : EventArgs
    {
        public CoreList CoreList { get; set; }
    }
}
