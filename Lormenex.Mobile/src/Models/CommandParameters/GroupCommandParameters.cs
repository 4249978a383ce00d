namespace Lormenex.Mobile.Models.CommandParameters
{
    /// <summary>
    /// Параметры для команд в группе
    /// </summary>
    public class GroupCommandParameters
    {
        /// <summary>
        /// Идентификатор группы
        /// </summary>
        public int GroupId { get; set; }
        
        /// <summary>
        /// Идентификатор элемента в группе
        /// </summary>
        public int ElementId { get; set; }
        
        /// <summary>
        /// Выбран ли элемент
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// Carries a group id, an element id and a checked flag as one command argument.
        /// </summary>
        public GroupCommandParameters(int groupId , int elementId , bool isChecked)
        {
            GroupId = groupId;
            IsChecked = isChecked;
            ElementId = elementId;
        }


    }
}
