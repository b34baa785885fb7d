/*
 * Fills Eto drop-downs and grouped combo boxes with the values of an enum. Each value is wrapped
 * in an EnumViewModel; its localized description is shown, and the model is kept in the item's
 * Tag. The reading and reselecting methods cast each Tag back to EnumViewModel<T>, so they only
 * work on combos filled by SetDataSource with the same T. Both fill paths clear the old items and
 * select the first new one.
 */
using Eto.Forms;
using System;
using System.Linq;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.EtoFormGui.Helpers
{
    public static class LocalizedEnumComboHelper
    {
        /// <summary>
        /// Gets the selected value.
        /// </summary>
        /// <remarks>If selectedIndex is -1, it returns the first enum</remarks>
        public static T GetSelectedValue<T>(DropDown combo)
        {
            int index = combo.SelectedIndex;
            // The fallback is the first entry of Enum.GetValues, which is sorted by underlying
            // value; it is returned when nothing is selected.
            T val = ((T[])Enum.GetValues(typeof(T)))[0];
            if (index != -1)
               val = ((EnumViewModel<T>)((ListItem)combo.SelectedValue).Tag).Value;
            return val;
        }

        public static void PreservePreviousLocalizedPropertyValue<T>(DropDown combo, T prevProperty)
        {
            // Selects the first item whose value equals prevProperty; with no match, the current
            // selection stays.
            for (int i = 0; i < combo.Items.Count; i++)
            {
                if (((EnumViewModel<T>)((ListItem)combo.Items[i]).Tag).Value.Equals(prevProperty))
                {
                    combo.SelectedIndex = i;
                    return;
                }
            }
        }

        public static void SetDataSource<T>(DropDown comboBox)
        {
            // Distinct drops repeated values from enum names that share a value, so each value
            // appears once; the grouped overload does not do this.
            SetDataSource(comboBox, Enum.GetValues(typeof(T)).Cast<T>().Distinct().ToArray());
        }

        public static void SetDataSource<T>(DropDown comboBox, T[] enumValues)
        {
            comboBox.Items.Clear();
            foreach (var enumVal in enumValues)
            {
                ListItem item = new ListItem();

                var enumViewModel = new EnumViewModel<T>(enumVal);
                item.Text = enumViewModel.LocalizedDescription;
                // The key is based on the name of the enum and is not localized
                item.Key = enumViewModel.Value.ToString();
                item.Tag = enumViewModel;
                comboBox.Items.Add(item);
            }
            // An empty value array leaves the cleared combo with nothing selected.
            if (comboBox.Items.Count != 0)
                comboBox.SelectedIndex = 0;
        }

        public static void SetDataSource<T>(GroupedComboBox<T> comboBox)
        {
            SetDataSource(comboBox, Enum.GetValues(typeof(T)).Cast<T>().ToArray());
        }

        public static void SetDataSource<T>(GroupedComboBox<T> comboBox, T[] enumValues)
        {
            comboBox.Items.Clear();
            foreach (var enumVal in enumValues)
            {

                var enumViewModel = new EnumViewModel<T>(enumVal);
                // Group is the localized group name, so items are grouped by their translated
                // headings.
                ListItemExt item = new ListItemExt
                {
                    Text = enumViewModel.LocalizedDescription,
                    Tag = enumViewModel,
                    Group = enumViewModel.LocalizedGroupName
                };

                comboBox.Items.Add(item);
            }
            if (comboBox.Items.Count != 0)
                comboBox.SelectedIndex = 0;
        }
    }
}
