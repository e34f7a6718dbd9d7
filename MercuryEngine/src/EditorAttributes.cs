/*
 * Attributes that can only go on fields. Two are bare markers (show and hide); the rest carry
 * values: header text, tooltip text, a float Min and Max range, or a vertical space in pixels.
 */
using System;

namespace MercuryEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ShowInEditorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInEditorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public string Text;

        public HeaderAttribute(string text)
        {
            Text = text;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public string Text;

        public TooltipAttribute(string text)
        {
            Text = text;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public float Min;
        public float Max;

        public RangeAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public float Pixels;

        /// <summary>
        /// Without an argument the space is 6 pixels.
        /// </summary>
        public SpaceAttribute()
        {
            Pixels = 6f;
        }

        public SpaceAttribute(float pixels)
        {
            Pixels = pixels;
        }
    }
}
