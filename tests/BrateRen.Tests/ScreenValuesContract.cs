/*
 * Tests shared by the screen values a project stores (001 anticollision, 021 navigation, 025 raw
 * data): Default restores every factory value, the stored text reads back to the same values,
 * equality sees a change in any one field (what the change checks and the Apply button rest on),
 * and a copy holds its own wrappers, so editing it leaves the source alone. Each subclass lists
 * its fields, its factory values and one in-place change per field.
 */
using System;
using GallaVik.Project;
using Xunit;

namespace BrateRen.Tests
{
    public abstract class ScreenValuesContract<T> where T : BaseScreenValues, new()
    {
        /// <summary>Every stored field, in the order of FactoryValues.</summary>
        protected abstract object[] Fields(T values);

        protected abstract object[] FactoryValues { get; }

        /// <summary>One per field: sets it, on the object or inside its wrapper, to a value other than the factory one.</summary>
        protected abstract Action<T>[] Changes { get; }

        protected abstract bool Same(T a, T b);

        protected abstract bool Differ(T a, T b);

        protected abstract T Copy(T source);

        /// <summary>Stores the values the way the program does and reads them back into a new instance.</summary>
        protected abstract T RoundTrip(T values);

        protected T Changed()
        {
            var values = new T();
            foreach (Action<T> change in Changes)
            {
                change(values);
            }
            return values;
        }

        [Fact]
        public void DefaultRestoresEveryFactoryValue()
        {
            T values = Changed();

            values.Default();

            Assert.Equal(FactoryValues, Fields(values));
        }

        [Fact]
        public void StoredTextReadsBackToTheSameValues()
        {
            T values = Changed();

            Assert.Equal(Fields(values), Fields(RoundTrip(values)));
        }

        [Fact]
        public void EqualityComparesEveryField()
        {
            var unchanged = new T();
            Assert.True(Same(unchanged, new T()));
            Assert.False(Differ(unchanged, new T()));
            Assert.True(unchanged.Equals(new T()));
            Assert.True(Same(Changed(), Changed()));
            for (int i = 0; i < Changes.Length; i++)
            {
                var changed = new T();
                Changes[i](changed);
                Assert.False(Same(unchanged, changed), "== field " + i);
                Assert.True(Differ(unchanged, changed), "!= field " + i);
                Assert.False(unchanged.Equals(changed), "Equals field " + i);
            }
        }

        [Fact]
        public void CopyHoldsItsOwnWrappers()
        {
            var source = new T();
            T copy = Copy(source);

            foreach (Action<T> change in Changes)
            {
                change(copy);
            }

            Assert.Equal(FactoryValues, Fields(source));
            Assert.Equal(Fields(copy), Fields(Copy(copy)));
        }
    }
}
