namespace RALVOTRO.ControlLibraryGreen
{
    using System.Collections.Generic;

    //Интерфейс на клонирование элемента дерева (вложенгого в дерево) и на его состояние иерархии (Развернут, Свернут и т.д.)
    public interface IHierarchicalItem
    {
        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }
        /// <summary>
        /// The setter lets implementers replace the whole child list, not just its contents.
        /// </summary>
        List<IHierarchicalItem> Items { get; set; }
        bool HasItems { get; }
        IHierarchicalItem Clone();
    }
}
