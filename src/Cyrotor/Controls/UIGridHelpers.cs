/*
 * Two enums for grid controls. GridEntryColumnType is a flags set of column kinds that combine
 * with bitwise OR. RoundedCorners picks which corners are rounded.
 */
using System;
using Cyrotor.Interfaces;
using Xamarin.Forms;
using Cyrotor.Models;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Cyrotor.Controls
{
    [Flags]
    public enum GridEntryColumnType
    {
        Label = 1,
        IntegerEdit = 2,
        DecimalEdit = 4,
        TextEdit = 8,
        ActionDelete = 16,
        ApplyToAll = 256
    }

    public enum RoundedCorners
    {
        left,
        right,
        all,
        none
    }
}
