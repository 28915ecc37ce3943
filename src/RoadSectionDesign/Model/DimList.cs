/*
 * Saves and restores the dimension panels of a section drawing canvas. DimListSerializer stores
 * each panel as a DimItem, which keeps the section elements its drawers point to for each group,
 * one hidden flag per group and the panel's top offset. Restoring builds new panels and links them
 * to whichever of the canvas's drawers refer to the same elements. The canvas's EleDrawerList must
 * therefore be filled before DeserializableDimEleItemList is called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using RoadSectionDesign.UserControls;

namespace RoadSectionDesign.Model
{
    [Serializable]
    public class DimListSerializer
    {
        public List<DimItem> DimItemGroups = new List<DimItem>();
        public DimListSerializer(SectionDrawingCanvas canvas)
        {
            foreach (UC_DimensionPanel uc in canvas.DimList)
            {
                DimItem dimItem = new DimItem(uc);
                DimItemGroups.Add(dimItem);
            }
        }

        public void DeserializableDimEleItemList(SectionDrawingCanvas canvas)
        {
           
            foreach (DimItem dimItem in DimItemGroups)
            {
                UC_DimensionPanel dimPanel = new UC_DimensionPanel();
                dimPanel.DrawerGroups = new List<List<UC_ElementDrawer>>();
                for (int i = 0; i < dimItem.EleListGroups.Count; i++)
                {

                    dimPanel.DrawerGroups.Add(new List<UC_ElementDrawer>());
                    for (int j = 0; j < dimItem.EleListGroups[i].Count; j++)
                    {

                        // Every drawer whose RelativeElement equals the stored element under == is
                        // added, so one element can yield no drawers or several in the group.
                        foreach (var drawer in canvas.EleDrawerList)
                        {
                            if (drawer.RelativeElement == dimItem.EleListGroups[i][j])
                            {
                                dimPanel.DrawerGroups[i].Add(drawer);
                            }
                        }

                    }

                }
                // The style and the groups are set before InitItemUnitList and DrawAll are called.
                dimPanel.dimStyle = canvas.dimStyle;
                dimPanel.InitItemUnitList(dimItem.IsHideList);
                dimPanel.DrawAll();
                dimPanel.DrawerList = canvas.EleDrawerList;

                canvas.AddExistDimPanel(dimPanel, dimItem.YLoction);
            }

        }


    }
    [Serializable]
    public class DimItem
    {
        public DimItem(UC_DimensionPanel DimPanel)
        {
            for (int i = 0; i < DimPanel.DrawerGroups.Count; i++)
            {
                EleListGroups.Add(new List<SectionElement>());
                for (int j = 0; j < DimPanel.DrawerGroups[i].Count; j++)
                {
                    EleListGroups[i].Add(DimPanel.DrawerGroups[i][j].RelativeElement);
                }
                // Each group's flag is read from DimUnitList at the same index, so DimUnitList
                // must have at least as many entries as DrawerGroups.
                IsHideList.Add(DimPanel.DimUnitList[i].IsHide);
            }

            // Canvas.GetTop returns NaN when no top was set on the panel.
            this.YLoction = Canvas.GetTop(DimPanel);
        }

        public double YLoction { get; set; }
        public List<List<SectionElement>> EleListGroups = new List<List<SectionElement>>();
        public List<bool> IsHideList = new List<bool>();
    }
}
