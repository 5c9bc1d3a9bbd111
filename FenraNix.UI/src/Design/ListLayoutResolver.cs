/*
 * Builds a list layout from column descriptors. Only columns carrying a UIListColumnAttribute are
 * kept, and they are ordered by the attribute's Order. Each one becomes a column model whose
 * width, visibility, grouping, summaries and grid position come from that attribute. The footer
 * and group footer are switched on once any column has a summary of that kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components.States;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public class ListLayoutResolver
    {
        public virtual ListLayoutModel GetListLayout(IList<ColumnDescriptorInfo> columns)
        {
            var model = new ListLayoutModel();

            // FirstNotNullOrDefault takes the first attribute that casts to UIListColumnAttribute.
            // OrderBy is a stable sort, so columns with equal Order keep their input order.
            var columnsWithAttributes = columns
                .Select(x => (descriptor: x, layout: x.Attributes.FirstNotNullOrDefault(a => a as UIListColumnAttribute, null)))
                .Where(x => x.layout != null)
                .OrderBy(x => x.layout.Order)
                .ToArray();

            foreach (var (descriptor, layout) in columnsWithAttributes)
            {
                var columnModel = this.CreateColumnModel(descriptor, layout);
                model.Columns.Add(columnModel);

                // The |= keeps a flag true once set. With columns having 0, 1 and 0 summaries,
                // FooterVisible ends true.
                model.GroupFooterVisible |= columnModel.GroupSummaries.Count > 0;
                model.FooterVisible |= columnModel.Summaries.Count > 0;
            }

            return model;
        }
        protected virtual ListLayoutColumnModel CreateColumnModel(ColumnDescriptorInfo column, UIListColumnAttribute layout)
        {
            var d = column.Descriptor;
            var columnModel = new ListLayoutColumnModel
            {
                Name = column.Name,
                Caption = column.DisplayName
            };
            // GetListLayout filters out columns without an attribute, so this branch is reached
            // only by other callers passing null.
            if (layout == null)
                columnModel.Width = ColumnDescriptorHelper.GetDefaultColumnWidth(d, null);
            else
            {
                columnModel.Hidden = layout.Hidden;

                var width = ColumnDescriptorHelper.GetDefaultColumnWidth(d, layout);
                // Image columns never auto-size, whatever AutoSize the attribute sets.
                if (layout.ColumnType == UIListColumnType.Image)
                {
                    columnModel.AutoSize = false;
                }
                else
                {
                    columnModel.AutoSize = layout.AutoSize;
                }
                columnModel.Width = width;
                columnModel.Fixed = layout.Fixed;
                // A negative GroupIndex or LayoutRow leaves the model's own default in place.
                // LayoutColumn is copied only alongside a non-negative LayoutRow.
                if (layout.GroupIndex >= 0)
                    columnModel.GroupIndex = layout.GroupIndex;
                if (layout.HasSummary)
                    columnModel.Summaries.Add(new ListLayoutColumnSummaryModel {Type = layout.Summary});
                if (layout.HasGroupSummary)
                    columnModel.GroupSummaries.Add(new ListLayoutColumnSummaryModel {Type = layout.GroupSummary});
                if (layout.LayoutRow >= 0)
                {
                    columnModel.LayoutRow = layout.LayoutRow;
                    columnModel.LayoutColumn = layout.LayoutColumn;
                }
            }

            return columnModel;
        }
    }
}
