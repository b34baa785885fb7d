/*
 * Wraps one column behind four values: whether it is visible, whether it is bound, its value type,
 * and the native column object.
 */
using System;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff {
    public interface IColumnWrapper {
        bool Visible { get; } 
        bool Bounded { get; }
        Type ItsType { get; }
        Object NativeColumn { get; }
    }
}
