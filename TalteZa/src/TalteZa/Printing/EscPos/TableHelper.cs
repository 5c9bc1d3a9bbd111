/*
 * Computes the fixed-width layout of printed tables: how many characters each column gets, how
 * cell text is aligned and where it wraps. Column settings always come from the table's head
 * columns, so a row cell is sized and aligned by the head column matching its index.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using TalteZa.Printing.XML.Nodes;

namespace TalteZa.Printing.EscPos
{
    public static  class TableHelper
    {
        public static int GetColumnWidth(TableColNode column, int pageWidth, int columnSeparatorWidth)
        {
            // headColumn is null when no head column has this Index; outside the zero-free-width
            // case it then counts as a fill column of size 1.
            var headColumn = column.Table.HeadColumns.FirstOrDefault(x => x.Index == column.Index);           

            var totalSeparatorSpace = (column.Table.HeadColumns.Count - 1) * columnSeparatorWidth;
            var totalFreeSpace = pageWidth - totalSeparatorSpace;

            var totalAbsoluteSize = column.Table.HeadColumns.Where(x => x.SizeMode == ColumnSizeMode.Absolute).Sum(x => x.Size.GetValueOrDefault());
            var freeWidth = totalFreeSpace - totalAbsoluteSize;

            // Absolute columns get their own Size; when no free width is left, the column's Size
            // is returned, or 0 if it has none.
            if (headColumn?.SizeMode == ColumnSizeMode.Absolute || freeWidth == 0)
            {
                return headColumn?.Size ?? 0;
            }
            else
            {
                // Fill columns share the free width in proportion to Size, a missing Size counting
                // as 1. Page 48, three head columns, separator 1 leave 46; an absolute column of
                // 10 leaves 36, so fill sizes 1 and 2 get 12 and 24. The cast truncates: 37 shared
                // by sizes 1, 1, 1 gives 12 each, leaving one character unused.
                return (int)(((double)freeWidth / column.Table.HeadColumns.Where(x => x.SizeMode == ColumnSizeMode.Fill).Sum(x => x.Size ?? 1)) * (headColumn?.Size ?? 1));
            }
        }

        public static StringAlignment GetColumnAlignment(TableColNode column)
        {
            // Header cells are always centered.
            if (column.Row is TableHeadNode)
            {
                return StringAlignment.Center;
            }

            // Looks the head column up by position in HeadColumns, not by the Index property
            // GetColumnWidth matches on; defaults to Near.
            return column.Table.HeadColumns.ElementAtOrDefault(column.Index)?.Alignment ?? StringAlignment.Near;
        }

        public static IEnumerable<StringSpan> GetTextLines(string text, int startIndex, int count, int maxLineWidth)
        {
            // Splits text into lines no wider than maxLineWidth; each span gives the line start,
            // its length without trailing whitespace and where the next line starts. With width 5,
            // "ab cd ef" gives "ab cd" and "ef".
            while (count > 0)
            {
                int textLineWidth = GetTextLineWidth(text, startIndex, count, maxLineWidth);
                int trimmedWidth = textLineWidth;
                while (trimmedWidth > 0 && char.IsWhiteSpace(text[startIndex + trimmedWidth - 1]))
                {
                    trimmedWidth--;
                }
                StringSpan strSpan = new StringSpan(startIndex, trimmedWidth, startIndex + textLineWidth);
                count -= textLineWidth;
                startIndex += textLineWidth;
                // Skips whitespace before the next line but stops after one newline, so each extra
                // newline yields an empty line.
                while (count > 0 && char.IsWhiteSpace(text[startIndex]))
                {
                    startIndex++;
                    count--;
                    if (text[startIndex - 1] == '\n')
                    {
                        break;
                    }
                }
                strSpan.NextIndex = startIndex;
                yield return strSpan;
            }
        }

        public static int GetTextLineWidth(string text, int startIndex, int count, int maxLineWidth)
        {
            // A line never runs past a newline, which ends it early.
            int newLineIndex = text.IndexOf('\n', startIndex, count);
            if (newLineIndex >= 0)
            {
                count = newLineIndex - startIndex;
            }
            if (count == 0)
            {
                return 0;
            }
            int lineWidth = maxLineWidth;
            // When the break would fall inside a word, walks back to the last whitespace: "ab
            // cdef" with width 5 breaks after "ab ", leaving "cdef" for the next line. A word with
            // no whitespace before it is cut at maxLineWidth.
            if (count > maxLineWidth && !char.IsWhiteSpace(text[startIndex + maxLineWidth - 1]) && !char.IsWhiteSpace(text[startIndex + maxLineWidth]))
            {
                while (lineWidth > 0 && !char.IsWhiteSpace(text[startIndex + lineWidth]))
                {
                    lineWidth--;
                }
                if (lineWidth == 0)
                {
                    return maxLineWidth;
                }
            }
            else if (count < maxLineWidth)
            {
                lineWidth = count;
            }
            return lineWidth;
        }

        public class CellData
        {
            public int Width { get; set; }

            public IList<string> TextLines { get; set; } = new List<string>();
        }

        public struct StringSpan
        {
            public int StartIndex;

            public int Count;

            public int NextIndex;

            public StringSpan(int startIndex, int count, int nextIndex)
            {
                StartIndex = startIndex;
                Count = count;
                NextIndex = nextIndex;
            }
        }
    }
}
