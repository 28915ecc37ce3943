/*
 * Manages the dimension panels stacked above the section and the insert modes for text and user
 * dimensions. It is part of SectionDrawingCanvas and shares its DimList, EleDrawerList and
 * InsertItemManager. Every panel is added to both Children and DimList, and removal clears both,
 * so the two stay in step. ReDrawDims must run after the element drawers are rebuilt, because it
 * maps each panel's old groups onto the new drawers through their RelativeElement. The insert
 * handlers are attached once by InitInsertModes and do nothing while AddInsertItemState is None.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;

namespace RoadSectionDesign.UserControls
{
    /// <summary>
    /// 断面画布：系统标注，以及添加文字、自定义标注的插入状态
    /// </summary>
    public partial class SectionDrawingCanvas
    {
        #region 系统标注
        /// <summary>
        /// 新建标注，isWhole为true时标注总宽；放在画布上方已有标注之上
        /// </summary>
        public void AddNewDimPanel(bool isWhole)
        {
            UC_DimensionPanel dimPanel = new UC_DimensionPanel();
            dimPanel.dimStyle = dimStyle;
            dimPanel.DrawerList = EleDrawerList;
            dimPanel.InitDrawerGroup(isWhole);
            dimPanel.DrawAll();

            // Panels stack upward with negative Top values. The first goes at −DimHeight and each
            // later one DimHeight above the highest; with DimHeight 30 and panels at −30 and −60,
            // the new one lands at −90.
            double top = -dimStyle.DimHeight;
            foreach (UC_DimensionPanel item in DimList)
                top = Math.Min(top, Canvas.GetTop(item) - dimStyle.DimHeight);
            AddExistDimPanel(dimPanel, top);
        }

        public void AddExistDimPanel(UC_DimensionPanel dimPanel, double top)
        {
            Canvas.SetLeft(dimPanel, 0);
            Canvas.SetTop(dimPanel, top);
            // The click handler is attached here, so every panel added through this method becomes
            // selectable.
            dimPanel.MouseLeftButtonDown += new MouseButtonEventHandler(DimPanel_MouseLeftButtonDown);
            Children.Add(dimPanel);
            DimList.Add(dimPanel);
        }

        public void RemoveAllDimPanel()
        {
            foreach (UC_DimensionPanel item in DimList)
                Children.Remove(item);
            DimList.Clear();
        }

        /// <summary>
        /// 删除选中的标注
        /// </summary>
        public void DeleteDimPanel()
        {
            // Walks backward so RemoveAt does not shift entries not yet visited.
            for (int i = DimList.Count - 1; i >= 0; i--)
            {
                if (DimList[i].IsSelected)
                {
                    Children.Remove(DimList[i]);
                    DimList.RemoveAt(i);
                }
            }
        }

        public void DimSelectNone()
        {
            foreach (UC_DimensionPanel item in DimList)
                item.IsSelected = false;
        }

        /// <summary>
        /// 绘制器重建后，按RelativeElement把各组对应到新的绘制器，再重绘标注。
        /// 总宽标注（只有一组）包含全部元素；其余标注中，已删除的元素去掉，新元素单独成组
        /// </summary>
        public void ReDrawDims()
        {
            foreach (UC_DimensionPanel dimPanel in DimList)
            {
                List<List<UC_ElementDrawer>> groups = new List<List<UC_ElementDrawer>>();
                List<bool> isHideList = new List<bool>();
                // A panel with a single group is treated as the overall-width dimension. It is
                // rebuilt from every current drawer and keeps its first unit's hide flag.
                if (dimPanel.DrawerGroups.Count == 1)
                {
                    groups.Add(new List<UC_ElementDrawer>(EleDrawerList));
                    isHideList.Add(dimPanel.DimUnitList[0].IsHide);
                }
                else
                {
                    int lastIndex = -1;
                    foreach (UC_ElementDrawer drawer in EleDrawerList)
                    {
                        // Finds the old group that held this drawer's element; the index is −1 for
                        // an element in no group, such as a newly inserted one.
                        int index = dimPanel.DrawerGroups.FindIndex(g => g.Exists(d => d.RelativeElement == drawer.RelativeElement));
                        // Consecutive drawers from the same old group merge, and a change of group
                        // starts a new one. With old groups {A,B},{C} and new order A,N,B,C, the
                        // result is {A},{N},{B},{C}, because N breaks the run. Two adjacent new
                        // elements both have index −1 and are kept apart by the index >= 0 test;
                        // deleted elements simply never appear.
                        if (index >= 0 && index == lastIndex)
                            groups[groups.Count - 1].Add(drawer);
                        else
                        {
                            groups.Add(new List<UC_ElementDrawer>() { drawer });
                            // A new group inherits the hide flag of the old group it came from;
                            // groups for new elements are shown.
                            isHideList.Add(index >= 0 && dimPanel.DimUnitList[index].IsHide);
                        }
                        lastIndex = index;
                    }
                }
                // groups and isHideList were built together, so InitItemUnitList receives one flag
                // per group.
                dimPanel.DrawerList = EleDrawerList;
                dimPanel.DrawerGroups = groups;
                dimPanel.InitItemUnitList(isHideList);
                dimPanel.ClearAll();
                dimPanel.DrawAll();
            }
        }

        /// <summary>
        /// 点击标注时选中它，并取消元素和插入项的选择
        /// </summary>
        private void DimPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The canvas's preview handler has already hidden the element editors for this click;
            // here inserted items are deselected as well.
            InsertItemManager.SetSelectedItemsToFalse();
            ClearSelectElement();
            (sender as UC_DimensionPanel).IsSelected = true;
            // Marks the bubbling event as handled so ancestors of the panel, including the canvas,
            // ignore this click.
            e.Handled = true;
        }
        #endregion

        #region 插入状态（添加文字、自定义标注）
        private void InitInsertModes()
        {
            // These preview handlers are added after the canvas's own, so for the same event the
            // canvas's drag and selection handler runs first.
            PreviewMouseLeftButtonDown += new MouseButtonEventHandler(InsertMode_PreviewMouseLeftButtonDown);
            PreviewMouseRightButtonDown += new MouseButtonEventHandler(InsertMode_PreviewMouseRightButtonDown);
            MouseMove += new MouseEventHandler(InsertMode_MouseMove);
            //选中插入项时取消元素、侧视图和标注的选择
            InsertItemManager.ControlSelected += new myDelegate(ClearSelectElement);
        }

        /// <summary>
        /// 添加文字：在点击处添加一个文字项；添加标注：每次点击添加一个标注点
        /// </summary>
        private void InsertMode_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Left clicks pass through untouched when no insert mode is active.
            if (AddInsertItemState == AddInsertItemState.None)
                return;
            Point p = e.GetPosition(this);
            if (AddInsertItemState == AddInsertItemState.AddText)
            {
                TextBox textBox = new TextItem().CreateTextBox();
                InsertItemManager.AddDesignerTextBox(textBox, p.X, p.Y, Alignment.Horizontal);
                // Text mode ends after one text item. Dimension mode stays active, so each click
                // adds another point until a right click.
                EndInsertMode();
            }
            else if (AddInsertItemState == AddInsertItemState.AddDim)
            {
                InsertItemManager.AddUDimItem(p);
            }
            // Handled keeps the elements under the pointer from receiving this click.
            e.Handled = true;
        }

        /// <summary>
        /// 右键结束插入状态
        /// </summary>
        private void InsertMode_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (AddInsertItemState != AddInsertItemState.None)
                EndInsertMode();
        }

        /// <summary>
        /// 添加标注时，绘制从上一个标注点到鼠标处的辅助线
        /// </summary>
        private void InsertMode_MouseMove(object sender, MouseEventArgs e)
        {
            // The helper line is drawn only while a dimension is being built, that is, while
            // DimTempContentControl is non-null.
            if (AddInsertItemState == AddInsertItemState.AddDim && InsertItemManager.DimTempContentControl != null)
            {
                // Expects the temporary control's content to be a Border whose Tag is the
                // UDimItem.
                UDimItem dim = (InsertItemManager.DimTempContentControl.Content as Border).Tag as UDimItem;
                dim.DrawHelperControl(this, e.GetPosition(this));
            }
        }

        /// <summary>
        /// 结束插入状态：完成正在添加的标注，恢复光标
        /// </summary>
        private void EndInsertMode()
        {
            // A dimension in progress is passed to EndUDimItemAdding before the state returns to
            // None.
            if (InsertItemManager.DimTempContentControl != null)
                InsertItemManager.EndUDimItemAdding();
            AddInsertItemState = AddInsertItemState.None;
            // Null clears the locally set cursor, so the inherited one applies again.
            Cursor = null;
        }
        #endregion
    }
}
