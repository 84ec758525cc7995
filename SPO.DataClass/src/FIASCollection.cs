/*
 * Keeps an in-memory tree of FIAS address items built from flat batches. Callers can fetch an item
 * by id, list its ancestors, list its children sorted by name, and filter lists by typed words.
 * AddRange links each item to its parent. An item whose parent has not arrived yet waits in a
 * pending list keyed by the parent id, and moves under the parent once that parent is added.
 * FIASItem supplies the long prefix name used in its ToString, which is the text the static filter
 * matches against. One shared instance is reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SPO.DataClass
{
  /// <summary>
  /// Элемент справочника ФИАС
  /// </summary>
  public class FIASItem
  {
    /// <summary>
    /// Идентификатор Guid
    /// </summary>
    public Guid ID { get; set; }

    /// <summary>
    /// Наименование
    /// </summary>
    public string NAME { get; set; }

    /// <summary>
    /// Сокращение прификса профиикса
    /// </summary>
    public string PREFIX { get; set; }

    /// <summary>
    /// Актуальность (1 - выбрал, 0 - не актуальный)
    /// </summary>
    public string LIVE { get; set; }

    /// <summary>
    /// True unless LIVE is exactly "0"; null, empty or any other value counts as live.
    /// </summary>
    public bool LiveStatus()
    {
      bool r = true;

      if (!String.IsNullOrEmpty(LIVE))
        if (LIVE == "0")
          r = false;

      return r;
    }

    /// <summary>
    /// Родительский элемент
    /// </summary>
    public Guid PARENT { get; set; }

    /// <summary>
    /// Расшифровка префикса
    /// </summary>
    /// <param name="toLower">Нужно ли приводить в нижний регистр</param>
    public string MapPrefix(bool toLower = false)
    {
      // The switch compares the lowercased prefix, so "Г" and "г" both give "Город". An unknown
      // prefix is returned as stored, null becomes empty, and toLower lowers the result in every
      // case.
      string str = this.PREFIX ?? string.Empty;

      switch (str.ToLower())
      {
        case "край":
          str = "Край";
          break;
        case "респ":
          str = "Республика";
          break;
        case "обл":
          str = "Область";
          break;
        case "г":
          str = "Город";
          break;
        case "р-н":
          str = "Район";
          break;
        case "ул":
          str = "Улица";
          break;
        case "пр-кт":
          str = "Проспект";
          break;
        case "п":
          str = "Посёлок";
          break;
        case "с":
          str = "Село";
          break;
        case "д":
          str = "Деревня";
          break;
        case "дор":
          str = "Дорога";
          break;
        case "тер":
          str = "Территория";
          break;
        case "х":
          str = "Хутор";
          break;
        case "мкр":
          str = "Микрорайон";
          break;
        case "пер":
          str = "Переулок";
          break;
        case "ст":
          str = "Станция";
          break;
        case "рзд":
          str = "Разъезд";
          break;
        case "б-р":
          str = "Бульвар";
          break;
        case "уч-к":
          str = "Участок";
          break;
        case "пл":
          str = "Площадь";
          break;
        case "кв-л":
          str = "Квартал";
          break;
        case "ш":
          str = "Шоссе";
          break;
        case "туп":
          str = "Тупик";
          break;
        case "жт":
          str = "Животноводческая точка";
          break;
        case "сл":
          str = "Слобода";
          break;
        case "наб":
          str = "Набережная";
          break;
        case "пл-ка":
          str = "Площадка";
          break;
        case "п/о":
          str = "Почтовое отделение";
          break;
        case "пгт":
          str = "Посёлок городского типа";
          break;
        case "дп":
          str = "Дачный поселок";
          break;

        default:
          break;
      }

      if (toLower)
        str = str.ToLower();

      return str;
    }

    public override string ToString()
    {
      // Gives NAME followed by the lowercased long prefix, e.g. "Ленина улица". A null prefix
      // leaves a trailing space. This text is what the filter searches.
      return String.Format("{0} {1}", this.NAME, this.MapPrefix(toLower: true));
    }
  }

  /// <summary>
  /// Коллекция объектов FIASItem
  /// </summary>
  public class FIASCollection : IDirectory<FIASItem>
  {
    /// <summary>
    /// Tree node for one item, holding its parent item and its child list. The list stays null
    /// until the first child is attached.
    /// </summary>
    public class FIASTreeItem
    {
      private List<FIASItem> m_Children = null;
      /// <summary>
      /// Сам объек
      /// </summary>
      public FIASItem Item { get; set; }
      /// <summary>
      /// Ссылка на родителя
      /// </summary>
      public FIASItem Parent { get; set; }
      /// <summary>
      /// Дочерние элементы
      /// </summary>
      public IEnumerable<FIASItem> Children { get { return m_Children; } }
      
      public void AddChild(FIASItem item)
      {
        if (m_Children == null)
          m_Children = new List<FIASItem>();

        // Contains uses reference equality, since FIASItem does not override Equals, so only the
        // same object is skipped.
        if (!m_Children.Contains(item))
          m_Children.Add(item);
      }
      public void AddChildren(List<FIASItem> children)
      {
        // Adopts the given list object itself rather than copying it, so later AddChild calls add
        // to that same list.
        if (m_Children == null)
          m_Children = children;
        else
          m_Children.AddRange(children);
      }
    }

    /// <summary>
    /// Lazy creates the instance once, on first access. Only that creation is guarded, not the
    /// later dictionary updates.
    /// </summary>
    private static Lazy<FIASCollection> m_Instance = new Lazy<FIASCollection>(() => { return new FIASCollection(); });
    /// <summary>
    /// Синглтон
    /// </summary>
    public static FIASCollection Instance
    {
      get
      {
        return m_Instance.Value;
      }
    }


    /// <summary>
    /// Node for every added item, keyed by its ID.
    /// </summary>
    private Dictionary<Guid, FIASTreeItem> m_TreeItems;
    /// <summary>
    /// Items whose parent has not been added yet, keyed by that parent's ID. Top-level items stay
    /// here under their PARENT value for as long as no item with that ID is added.
    /// </summary>
    private Dictionary<Guid, List<FIASItem>> m_Children;

    private FIASCollection()
    {
      m_Children = new Dictionary<Guid, List<FIASItem>>();
      m_TreeItems = new Dictionary<Guid, FIASTreeItem>();
    }

    public void AddRange(IEnumerable<FIASItem> collection)
    {
      FIASTreeItem cur;
      FIASItem parent;
      List<FIASItem> children;
      foreach (var item in collection)
      {

        // Finds or creates the node. If the ID is already known, the node keeps the first object
        // stored for it.
        cur = Get(item);
        parent = Get(item.PARENT);
        // Parent not known yet, so the item waits under its parent ID until the parent arrives.
        if (parent == null)
        {
          if (!m_Children.TryGetValue(item.PARENT, out children))
            m_Children[item.PARENT] = children = new List<FIASItem>();
          children.Add(cur.Item);
        }
        else
        {
          cur.Parent = parent;
          Get(parent).AddChild(item);
        }

        // If children were waiting for this item, they are attached and the pending entry is
        // dropped, so arrival order does not matter. For example, child C of P arrives first and
        // waits under P.ID; when P is added, C moves into P's node.
        if (m_Children.TryGetValue(item.ID, out children))
        {
          cur.AddChildren(children);
          m_Children.Remove(item.ID);
        }
      }
    }

    private FIASTreeItem Create(FIASItem item)
    {
      // Parent is set only from items already added and is not revisited when the parent arrives
      // later.
      return m_TreeItems[item.ID] = new FIASTreeItem() { Item = item, Parent = Get(item.PARENT) };
    }
    private FIASTreeItem Get(FIASItem item)
    {
      FIASTreeItem result = null;
      if (!m_TreeItems.TryGetValue(item.ID, out result))
        result = Create(item);
      return result;
    }

    public FIASItem Get(Guid id)
    {
      FIASTreeItem item;
      if (!m_TreeItems.TryGetValue(id, out item))
        return null;
      return item.Item;
    }
    /// <summary>
    /// Walks up through PARENT until an id is not found, then returns the chain root first with the
    /// item itself last. For a street id this gives region, city, street. An unknown id gives an
    /// empty sequence.
    /// </summary>
    public IEnumerable<FIASItem> GetAllParents(Guid id)
    {
      var list = new List<FIASItem>();
      FIASItem cur = null;
      do
      {
        cur = Get(id);
        if (cur != null)
        {
          list.Add(cur);
          id = cur.PARENT;
        }
      } while (cur != null);

      return list.AsEnumerable().Reverse();
    }
    public IEnumerable<FIASItem> GetChildren(Guid id)
    {
      FIASTreeItem item;
      // An added item serves its own children. Otherwise the pending list for that id is used,
      // which is how top-level items under Guid.Empty are listed.
      if(m_TreeItems.TryGetValue(id, out item))
        return (item.Children ?? Enumerable.Empty<FIASItem>()).OrderBy(f => f.NAME);
      List<FIASItem> children;
      if(m_Children.TryGetValue(id, out children))
        return (children ?? Enumerable.Empty<FIASItem>()).OrderBy(f => f.NAME);
      return Enumerable.Empty<FIASItem>();
    }
    public IEnumerable<FIASItem> GetChildren(FIASItem parent = null)
    {
      // Passing null asks for the items whose PARENT is Guid.Empty.
      return GetChildren(parent != null ? parent.ID : Guid.Empty);
    }

    /// <summary>
    /// Фильтрация списка элементов
    /// </summary>
    /// <param name="source">Исходный список элементов</param>
    /// <param name="findText">Текст фильтра</param>
    /// <returns>Отфильтрованный список</returns>
    public static List<FIASItem> GetGiltredText(IEnumerable<FIASItem> source, string findText)
    {
      // A blank filter returns the whole source as a list, and a null source returns null. A
      // filter that matches nothing returns null, not an empty list.
      if (!String.IsNullOrWhiteSpace(findText) && source != null && source.Count() > 0)
      {
        // Splitting on single spaces makes repeated spaces yield empty terms, and an empty term is
        // contained in every string.
        List<string> splitFindTexts = findText.ToLower().Split(' ').ToList();
        // Matches against ToString, so both NAME and the long prefix are searched. "ленина ул"
        // matches an item named Ленина with prefix ул, whose text is "ленина улица".
        var newSource = source.Where(i => ContainText(i.ToString(), splitFindTexts));
        if ((newSource != null) && (newSource.Count() > 0))
          return newSource.ToList();
        else
          return null;
      }
      return source != null ? source.ToList() : null;
    }

    /// <summary>
    /// Функция проверяет присутствует ли в source keyTexts
    /// </summary>
    /// <param name="source">Текст, в котором ищем</param>
    /// <param name="keyTexts">Текст, который ищем</param>
    /// <returns>Возвращает присутствует ли в source keyTexts</returns>
    private static bool ContainText(string source, List<string> keyTexts)
    {
      if (!String.IsNullOrWhiteSpace(source) && keyTexts != null && keyTexts.Count > 0)
      {
        // Every term must occur in the lowercased text; once one term is missing, r stays false.
        string s = source.ToLower();
        bool r = true;
        foreach (string item in keyTexts)
        {
          if (s.Contains(item))
            r = true & r;
          else
            r = false;
        }
        return r;
      }
      return false;
    }
  }
}
