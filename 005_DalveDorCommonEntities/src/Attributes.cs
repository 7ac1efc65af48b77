/*
 * Declares two attributes that only store settings for mapping properties to and from fixed-width
 * text lines; neither contains formatting or parsing logic, so whatever reads them by reflection
 * decides how the values are applied. With no AttributeUsage of their own, both take the language
 * defaults: any target, one per member, inherited.
 */
using System;

namespace DalveDor.Common.Entities
{
    public class ExportToTextFileAttribute : Attribute
    {
        public int Length { get; set; }
        public int Order { get; set; }
        public char CharToFill { get; set; }
        public bool FillLeft { get; set; }
        public bool ReplaceDecimal { get; set; }

        public ExportToTextFileAttribute(int order, int length, char charToFill = ' ', bool fillLeft = false, bool replaceDecimal = false)
        {
            Length = length;
            Order = order;
            CharToFill = charToFill;
            FillLeft = fillLeft;
            ReplaceDecimal = replaceDecimal;
        }
    }

    public class ReadFromTextFileAttribute : Attribute
    {
        public int PositionFrom { get; set; }
        public int PositionTo { get; set; }
        public Type PropertyType { get; set; }
        public string PropertyName { get; set; }
        public int Length { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// Func is not a valid attribute argument type, so Transform cannot be set where the
        /// attribute is declared; it can only be assigned on an instance obtained at runtime.
        /// </summary>
        public Func<Object, Object> Transform { get; set; }

        public ReadFromTextFileAttribute() { }
    }
}
