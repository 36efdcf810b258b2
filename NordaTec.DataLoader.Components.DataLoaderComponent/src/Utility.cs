/*
 * ClearFile deletes a file and ignores any exception, and ToEnum<T> converts an int to enum T.
 */
using System;
using System.IO;
namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    static class Utility
    {
        internal static void ClearFile(string filePath)
        {
            try
            {
                File.Delete(filePath);
            }
            catch
            { }
        }
        internal static T ToEnum<T>(int value)
        {
            return (T)Enum.ToObject(typeof(T), value);
        }
    }
}
