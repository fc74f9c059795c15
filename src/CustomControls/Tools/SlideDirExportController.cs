/*
 * Export by drag and drop: dragging a viewport with the right mouse button hands the slide's file
 * to the drop target, with the given text beside it when there is one.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using CustomControls.UserControls;

namespace CustomControls.Tools
{
    public static class SlideDirExportController
    {
        public static void Register(VirtualMicroscopeViewport viewport, string fileName, string text)
        {
            Point? dragStart = null;
            viewport.MouseRightButtonDown += (sender, e) => dragStart = e.GetPosition(viewport);
            viewport.MouseMove += (sender, e) =>
                {
                    if (dragStart == null || e.RightButton != MouseButtonState.Pressed)
                        return;
                    var move = e.GetPosition(viewport) - dragStart.Value;
                    if (Math.Abs(move.X) < SystemParameters.MinimumHorizontalDragDistance &&
                        Math.Abs(move.Y) < SystemParameters.MinimumVerticalDragDistance)
                        return;
                    dragStart = null;
                    var data = new DataObject();
                    data.SetFileDropList(new StringCollection { fileName });
                    if (text != "")
                        data.SetText(text);
                    DragDrop.DoDragDrop(viewport, data, DragDropEffects.Copy);
                };
        }
    }
}
