using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Collections.ObjectModel;
using ELMEVEX.ComponentModel;
using ELMEVEX.Utils;
using Xunit;

namespace TalteZa.Tests.Elmevex
{
    public class ModelCollectionsTests
    {
        private class Proxy { public string Real; }

        private class Numbers : LazyList<int>
        {
            private readonly int m_total;
            public int Calls;
            public Numbers(int total) : base(10) { m_total = total; }
            protected override int LoadCore(ref int[] collection, int index, int count)
            {
                Calls++;
                collection ??= new int[m_total];
                int end = Math.Min(index + count, m_total);
                for (int i = index; i < end; i++)
                    collection[i] = i + 1;
                return Math.Max(0, end - index);
            }
        }

        private class AsyncNumbers : LazyList<int>
        {
            protected override async System.Threading.Tasks.Task<int> LoadCoreAsync(int index, int count)
            {
                await System.Threading.Tasks.Task.Yield();
                _list ??= new[] { 7, 8, 9 };
                return 0;
            }
        }

        private class Node : TreeRelationModel
        {
            private Node m_child;
            private string m_name;
            private ChildCollection<Node> m_items;
            public Node Child => GetOrCreateChild(ref m_child);
            public string Name { get => m_name; set => SetValue(ref m_name, value); }
            public IList<Node> Items => GetOrCreateChildCollection(ref m_items);
        }

        [Fact]
        public void TransformProxyList_AddsTheSourceOfAProxyThatWrapsOne()
        {
            var source = new List<string>();
            var list = source.ToTransformProxyList<string, Proxy>(x => new Proxy { Real = x }, x => throw new NotSupportedException(), x => x?.Real);

            list.Add(new Proxy { Real = "a" });
            list.Insert(0, new Proxy { Real = "b" });
            list[1] = new Proxy { Real = "c" };

            Assert.Equal(new[] { "b", "c" }, source);
            Assert.Equal(1, list.IndexOf(new Proxy { Real = "c" }));
        }

        [Fact]
        public void LazyList_LoadsTheWindowOfAnItemOnFirstUse()
        {
            var list = new Numbers(25);

            Assert.Equal(25, list.Count);
            Assert.Equal(1, list.Calls);
            Assert.Equal(13, list[12]);
            Assert.Equal(20, list[19]);
            Assert.Equal(2, list.Calls);
            Assert.Equal(Enumerable.Range(1, 25), list);
            Assert.Equal(3, list.Calls);
            Assert.Throws<ArgumentOutOfRangeException>(() => list[25]);
            Assert.Empty(new Numbers(0));
            Assert.Equal(new[] { 7, 8, 9 }, new AsyncNumbers());
        }

        [Fact]
        public void TreeRelationModel_ChildrenKnowTheirParent_SetValueTellsChangesOnce()
        {
            var root = new Node();
            var changes = new List<string>();
            root.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

            root.Name = "x";
            root.Name = "x";
            root.Items.Add(new Node());

            Assert.Equal(new[] { "Name" }, changes);
            Assert.Same(root, root.Child.GetParent<Node>());
            Assert.Same(root.Child, root.Child);
            Assert.Same(root, root.Items[0].Parent);
            Assert.Null(root.Child.GetParent<string>());
        }
    }
}
