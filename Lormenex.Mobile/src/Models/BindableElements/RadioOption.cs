using Lormenex.Mobile.MAUIVM.Core.BaseObjects;

namespace Lormenex.Mobile.Models.BindableElements
{
    /// <summary>
    /// Зависимые RadioButton's , в которых предусмотрен лимит выбора
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class RadioOption<T> : Bindable where T : class
    {
        /// <summary>
        /// Значение элемента
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Title { get => Get<string>(null); set => Set(value); }

        /// <summary>
        /// Имя группы
        /// </summary>
        public string GroupName { get => Get<string>(null); set => Set(value); }

        /// <summary>
        /// Выбран ли
        /// </summary>
        public bool IsSelected { get => Get<bool>(false); set => Set(value); }

        /// <summary>
        /// Можно ли удалить
        /// </summary>
        public bool IsRemovable { get => Get<bool>(false); set => Set(value); }

        /// <summary>
        /// Value is a plain property, so changes to it raise no notification, unlike the other
        /// properties.
        /// </summary>
        public RadioOption(string title, string groupName, bool isSelected , bool isRemovable , T value)
        {
            Title = title;
            GroupName = groupName;
            IsSelected = isSelected;
            Value = value;
            IsRemovable = isRemovable;

        }

        public override bool Equals(object other)
        {
            if(other == null)
            {
                return false;
            }
            var obj = other as T;
            // Reference equality with the same RadioOption returns true.
            if (this == other)
            {
                return true;
            }
            // Compares the value cast to T with this option's Value.
            return obj != null && obj.Equals(Value);
        }

        public override int GetHashCode()
        {
            // Throws if Value is null.
            return Value.GetHashCode();
        }

    }
}
