/*
 * Flag values 1 and 2 let a dialog report confirm or cancel.
 */
using System;

namespace CustomWPFColorPicker
{
    /// <summary>
    /// 对话框结果
    /// </summary>
    [Flags]
    public enum DialogResult
    {
        Ok = 1,
        Cancel = 2
    }
}
