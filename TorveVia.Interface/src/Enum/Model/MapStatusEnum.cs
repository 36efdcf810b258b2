/*
 * Defines five integer status codes from 0 to 4, with None as the zero default.
 */
using System;

namespace TorveVia.Interface.Enum.Model
{
    public enum MapStatusEnum
    {
        None = 0,
        Defined = 1,
        Connected = 2,
        ModelErr =3,
        RDBErr = 4
    }
}
