/*
 * Single-method contract through which a caller passes a message string to be shown.
 */
using System;

namespace Console
{
    public interface IMessageBox
    {
        void MessageBox(string Message);
    }
}
