/*
 * Attribute that marks a property as a fixed-width text column, with its width, position order,
 * fill character, fill side and whether to replace decimals.
 */
using System;

namespace DalveDor.Common.Utilities
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExportToTextFileAttribute : Attribute
    {
        public int Length { get; set; }
        public int Order { get; set; }
        public char CharToFill { get; set; }
        public bool FillLeft { get; set; }
        public bool ReplaceDecimal { get; set; }

        /// <summary>
        /// By default, fields are padded with spaces on the right.
        /// </summary>
        public ExportToTextFileAttribute(int length, int order, char charToFill = ' ', bool fillLeft = false, bool replaceDecimal = false)
        {
            Length = length;
            Order = order;
            CharToFill = charToFill;
            FillLeft = fillLeft;
            ReplaceDecimal = replaceDecimal;
        }


    }
}
