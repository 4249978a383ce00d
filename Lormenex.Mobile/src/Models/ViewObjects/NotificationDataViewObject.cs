/*
 * Bindable row for one notification: identifiers plus display text, two colors and three flags.
 */
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Microsoft.Maui.Graphics;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class NotificationDataViewObject : Bindable
    {
        /// <summary>
        /// CarId, Id and GroupId are plain auto-properties, so changing them goes through no Set
        /// call. Every other member stores through Get/Set. Id is a long, while CarId is an int and
        /// GroupId a string.
        /// </summary>
        public int CarId { get; set; }

        public long Id { get; set; }

        public string GroupId { get; set; }

        public string Title
        {
            get => Get<string>();
            set => Set(value);
        }

        public string RegNumber
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Comment
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Text
        {
            get => Get<string>();
            set => Set(value);
        }

        public Color Color
        {
            get => Get<Color>();
            set => Set(value);
        }

        public Color ButtonColor
        {
            get => Get<Color>();
            set => Set(value);
        }

        public bool IsUsable
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// IsRegNumber and IsComment are set independently; nothing here ties them to whether
        /// RegNumber or Comment holds text.
        /// </summary>
        public bool IsRegNumber
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool IsComment
        {
            get => Get<bool>();
            set => Set(value);
        }
    }
}
