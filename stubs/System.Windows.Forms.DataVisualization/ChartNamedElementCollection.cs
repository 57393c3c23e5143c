using System.Collections.ObjectModel;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Base of every chart element that is found by name in its collection.
    /// </summary>
    public abstract class ChartNamedElement
    {
        public string Name { get; set; } = string.Empty;
    }

    /// <summary>
    /// The elements of one kind in a chart, kept in the order they were added and found
    /// by index or by name. An element added without a name gets one made of the
    /// collection's prefix and a number (Series1, ChartArea1, ...); a name may appear only once.
    /// </summary>
    public abstract class ChartNamedElementCollection<T> : Collection<T>
        where T : ChartNamedElement
    {
        private readonly string _namePrefix;

        protected ChartNamedElementCollection(string namePrefix)
        {
            _namePrefix = namePrefix;
        }

        public T this[string name]
        {
            get
            {
                int index = IndexOfName(name);
                if (index < 0)
                {
                    throw new ArgumentException(
                        "A chart element with the name '" + name + "' could not be found in the " + GetType().Name + ".");
                }
                return this[index];
            }
        }

        private int IndexOfName(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        protected override void InsertItem(int index, T item)
        {
            PrepareNewItem(item);
            base.InsertItem(index, item);
        }

        private void PrepareNewItem(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (string.IsNullOrEmpty(item.Name))
            {
                int number = Count + 1;
                while (IndexOfName(_namePrefix + number) >= 0)
                {
                    number++;
                }
                item.Name = _namePrefix + number;
            }
            else if (IndexOfName(item.Name) >= 0)
            {
                throw new ArgumentException(
                    "A chart element with the name '" + item.Name + "' already exists in the " + GetType().Name + ".");
            }
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea>
    {
        internal ChartAreaCollection() : base("ChartArea") { }

        /// <summary>Creates a chart area with the given name, adds it and returns it.</summary>
        public ChartArea Add(string name)
        {
            var item = new ChartArea(name);
            Add(item);
            return item;
        }
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection() : base("Series") { }

        /// <summary>Creates a series with the given name, adds it and returns it.</summary>
        public Series Add(string name)
        {
            var item = new Series(name);
            Add(item);
            return item;
        }
    }

    public class LegendCollection : ChartNamedElementCollection<Legend>
    {
        internal LegendCollection() : base("Legend") { }
    }

    public class TitleCollection : ChartNamedElementCollection<Title>
    {
        internal TitleCollection() : base("Title") { }

        /// <summary>Creates a title with the given name (its text stays empty), adds it and returns it.</summary>
        public Title Add(string name)
        {
            var item = new Title { Name = name };
            Add(item);
            return item;
        }
    }

    public class AnnotationCollection : ChartNamedElementCollection<Annotation>
    {
        internal AnnotationCollection() : base("Annotation") { }
    }
}
