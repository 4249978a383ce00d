/*
 * Named group of cars with a hidden flag, a creation date and a group type. Identity is Id
 * together with Type, so groups of different types may share an Id. ToString gives the name for
 * display.
 */
using System;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Группы машин
    /// </summary>
    public class ObjectGroup : BaseEntity
    {
        /// <summary>
        /// Название
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Скрыта ли группа
        /// </summary>
        public bool IsHidden { get; set; }


        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime DateOfCreation { get; set; }

        /// <summary>
        /// Тип группы
        /// </summary>
        public ObjectGroupType Type { get; set; }

        public ObjectGroup(int id, string name, bool isHidden , DateTime dateOfCreation , ObjectGroupType type) : base(id)
        {
            Name = name;
            IsHidden = isHidden;
            DateOfCreation = dateOfCreation;
            Type = type;

        }

        /// <summary>
        /// Name, visibility and date are ignored; only Id and Type decide equality.
        /// </summary>
        public override bool Equals(object? other)
        {
            if(!(other is ObjectGroup))
            {
                return false;
            }
            else
            {
                var groupObj = (ObjectGroup)other;
                if(groupObj.Id == Id && Type == groupObj.Type)
                    return true;

            }
            return false;
        }



        /// <summary>
        /// Uses the same two fields as Equals, so equal groups hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (Id.GetHashCode() ^ Type.GetHashCode()) ;
        }

        /// <summary>
        /// Returns an empty string when Name is null.
        /// </summary>
        public override string ToString()
        {
            return Name ?? "";
        }
    }
}
