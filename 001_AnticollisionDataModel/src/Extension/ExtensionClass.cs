using System;
using System.Collections.ObjectModel;

namespace AnticollisionDataModel.Extension
{
    public static class ExtensionClass
    {
        /// <summary>
        /// Returns null for a null source; otherwise each item is copied with its own Clone, so the
        /// result is only as deep as that method.
        /// </summary>
        public static ObservableCollection<T> Clone<T>(this ObservableCollection<T> original) where T : ICloneable
        {
            if (original == null) return null;
            var clone = new ObservableCollection<T>();
            foreach (var item in original)
            {
                clone.Add((T)item.Clone());
            }
            return clone;
        }
    }
}
