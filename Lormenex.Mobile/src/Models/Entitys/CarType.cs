/*
 * Vehicle type with a name, a category and an icon given as a path. The path is kept as passed,
 * and the bare file name is derived from it. Identity is Id plus Name.
 */
using System.IO;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Типы авто
    /// </summary>
    public class CarType : BaseEntity
    {
        /// <summary>
        /// Название
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Категория
        /// </summary>
        public int Category { get; private set; }

        /// <summary>
        /// Иконка
        /// </summary>
        public string Icon{ get; private set; }

        /// <summary>
        /// Иконка в виде пути для тестирования
        /// </summary>
        public string IconPath { get; private set; }

        public CarType(int id , string name , int category , string iconPath) : base(id)
        {
            Name = name;
            Category = category;
            // Keeps only the file name, e.g. "icons/truck.png" becomes "truck.png"; a null path
            // gives a null Icon.
            Icon = Path.GetFileName(iconPath);
            IconPath = iconPath;
        }

        /// <summary>
        /// Builds a new instance on each read, with id 0, name "empty" and no icon.
        /// </summary>
        public static CarType Empty
        {
            get => new CarType(0, "empty", 0,null);
        }


        /// <summary>
        /// Category and icon are ignored, so two types match when Id and Name match.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj is not CarType)
            {
                return false;
            }
            else
            {
                var val = (CarType)obj;    
                return this.Id == val.Id && val.Name == this.Name;
            }
        }

        /// <summary>
        /// Combines the same two fields Equals uses, keeping hashing consistent with equality.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode() ^ Name.GetHashCode();
        }
    }
}
