/*
 * Supplies a read-only property value parsed from a JSON expression, which defaults to an empty
 * object. CreateAccessors installs only a getter. On each read the getter builds design view
 * models, one or a collection, when the type info names an item model; otherwise it deserializes a
 * plain type or a list of items, and it returns null on any failure. In editor mode,
 * ModelValueEditor shows the JSON as an editable 'Items' list. Its collections serialize
 * themselves back into the context's Expression after every change, so the list and the stored
 * JSON stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenraNix.Collections.ObjectModel;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Sources.Properties;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Sources
{
    internal class JsonSource : DesignPropertySource
    {
        /// <summary>
        /// Default used when no expression is set; an expression exactly equal to it skips filling,
        /// so the getter returns an empty model or collection.
        /// </summary>
        internal const string EmptyJson = "{}";

        public override bool IsReadOnly
            => true;

        /// <summary>
        /// The type info and the expression are captured once here, so later edits to the
        /// expression take effect only when accessors are built again; the method always returns
        /// true.
        /// </summary>
        public override bool CreateAccessors(IDesignPropertyAccessorBuilderContext context)
        {
            var propertyType = context.TypeInfo;
            var defaultValueExpression = context.Expression ?? EmptyJson;

            context.Getter = c =>
            {
                try
                {
                    if (propertyType.ItemModelName != null) // Model
                    {
                        // A model context for the named item model is created on every call, so
                        // each read yields fresh instances.
                        var modelContext = c.Context.CreateModelContext(propertyType.ItemModelName);

                        if (propertyType.IsCollection)
                        {
                            var viewModels = new DesignViewModelCollection(modelContext);

                            if (defaultValueExpression != EmptyJson)
                                DesignViewModelSerializer.FillModels(viewModels, modelContext, defaultValueExpression);

                            return viewModels;
                        }
                        else
                        {
                            var model = new DesignViewModelData(modelContext);

                            if (defaultValueExpression != EmptyJson)
                                DesignViewModelSerializer.FillModel(model, defaultValueExpression);

                            return new DesignViewModel(model);
                        }
                    }
                    else if (propertyType.Type != null)
                    {
                        // A typed collection is read as a List of the item type, e.g. ItemType int
                        // gives List<int>; otherwise the JSON is read as the property type itself.
                        var t = propertyType.ItemType != null
                            ? typeof(List<>).MakeGenericType(propertyType.ItemType)
                            : propertyType.Type;

                        return FenraNix.Utils.JsonSerializer.Deserialize(defaultValueExpression, t);
                    }
                }
                catch
                {
                    // Ignore all exceptions
                }

                // Reached when deserialization throws or when the type info names neither a model
                // nor a type.
                return null;
            };

            return true;
        }

        /// <summary>
        /// Only editor mode with known type info gets an editor; every other case shows no designer
        /// view.
        /// </summary>
        public override object? CreateDesignViewModel(IDesignPropertySourceBuilderContext context, bool editorMode)
            => editorMode && context.TypeInfo != null
                ? new ModelValueEditor(context, context.TypeInfo)
                : null;

        /// <summary>
        /// Edits the expression as a list: GetTypeDescriptor builds an 'Items' property over a
        /// collection parsed from the JSON, and each collection writes itself back into
        /// Context.Expression on change.
        /// </summary>
        private class ModelValueEditor : ICustomTypeDescriptorProvider
        {
            private IDesignPropertySourceBuilderContext Context { get; }
            private DesignViewModelTypeInfo TypeInfo { get; }
            private string ModelExpression { get => Context.Expression; set => Context.Expression = value; }

            internal ModelValueEditor(IDesignPropertySourceBuilderContext context, DesignViewModelTypeInfo typeInfo)
            {
                this.Context = context;
                this.TypeInfo = typeInfo;
            }

            public ITypeDescriptor GetTypeDescriptor()
            {
                var builder = new TypeDescriptorBuilder(GetType());
                object? collection = null;

                // A model collection needs the item model's designer to know its columns; if
                // GetTypeItem returns null, no Items property is added.
                if (TypeInfo is { IsCollection: true, ItemModelName: not null })
                {
                    if (Context.GetTypeItem() is { } itemModel)
                    {
                        var modelCollection = new ModelCollection(this, itemModel);
                        collection = modelCollection;

                        if (!string.IsNullOrEmpty(ModelExpression))
                        {
                            try
                            {
                                // Malformed JSON leaves the collection empty instead of failing
                                // the designer.
                                var items = FenraNix.Utils.JsonSerializer.Deserialize<List<ModelCollectionItem>>(ModelExpression);
                                modelCollection.AddRange(items);
                            }
                            catch
                            {
                                // Ignore serialization error
                            }
                        }
                    }
                }
                else if (TypeInfo.IsCollection && TypeInfo.ItemType != null)
                {
                    // The list type is built at runtime because the item type is known only from
                    // the type info; Activator passes this editor to the ValueTypeCollection
                    // constructor.
                    var collectionType = typeof(ValueTypeCollection<>).MakeGenericType(TypeInfo.ItemType);
                    var list = (IList)Activator.CreateInstance(collectionType, this)!;
                    collection = list;

                    if (!string.IsNullOrEmpty(ModelExpression))
                    {
                        try
                        {
                            var items = (IList)FenraNix.Utils.JsonSerializer.Deserialize(ModelExpression, typeof(List<>).MakeGenericType(TypeInfo.ItemType))!;
                            foreach (var item in items)
                                list.Add(item);
                        }
                        catch
                        {
                            // Ignore serialization error
                        }
                    }
                }

                // The descriptor's getter returns the same captured instance and it has no setter,
                // so the list is edited in place and never replaced.
                if (collection != null)
                    builder.Properties.Add(new DelegatePropertyDescriptor(GetType(), collection.GetType(), "Items", _ => collection, null, new Attribute[] { new UIListAttribute { ReadOnly = false, Editable = true, ShowMenu = true }, new UILayoutStateAttribute(false) }));

                return builder.Create();
            }

            private class ValueTypeCollection<T> : ListCollection<T>
            {
                private ModelValueEditor Owner { get; }

                public ValueTypeCollection(ModelValueEditor owner)
                    => Owner = owner;

                /// <summary>
                /// Each change serializes the whole list again, e.g. items 1 and 2 become the
                /// expression [1,2].
                /// </summary>
                protected override void OnCollectionChanged()
                    => Owner.ModelExpression = FenraNix.Utils.JsonSerializer.Serialize(this);
            }
            private class ModelCollection : ListCollection<ModelCollectionItem>, ICustomItemTypeDescriptorProvider
            {
                private ModelValueEditor Owner { get; }
                private ViewModelDesigner Model { get; }

                public ModelCollection(ModelValueEditor owner, ViewModelDesigner model)
                {
                    Owner = owner;
                    Model = model;
                }

                /// <summary>
                /// Keys that no longer match a property of the item model are dropped before
                /// saving, e.g. an item {A:1, Old:2} with only A defined is stored as [{"A":1}].
                /// </summary>
                protected override void OnCollectionChanged()
                {
                    foreach (var item in this)
                    {
                        var keysToRemove = item.Keys.Where(x => Model.Properties.All(y => y.Name != x)).ToList();
                        item.RemoveRange(keysToRemove);
                    }

                    Owner.ModelExpression = FenraNix.Utils.JsonSerializer.Serialize(this);
                }

                /// <summary>
                /// Adds one column for each model property that has no source, a non-empty name and
                /// a value or string type; other properties cannot be edited in the list.
                /// </summary>
                public ITypeDescriptor CreateItemTypeDescriptor()
                {
                    var builder = new TypeDescriptorBuilder(typeof(Dictionary<string, object?>));

                    foreach (var property in Model.Properties)
                    {
                        var name = property.Name;

                        if (DesignViewModelPropertySource.IsNone(property.Source) && !string.IsNullOrEmpty(name))
                        {
                            var type = property.Builder.TypeInfo?.Type;
                            if (type?.IsValueType == true || type == typeof(string))
                            {
                                var descriptor = DelegatePropertyDescriptor.Create<Dictionary<string, object?>>(
                                    name,
                                    type,
                                    c => c.TryGetValueDefault(name),
                                    (c, v) =>
                                    {
                                        // Writing a cell changes only the dictionary, which raises
                                        // no collection change, so OnCollectionChanged is called
                                        // to prune the keys and persist the JSON.
                                        c[name] = v;
                                        OnCollectionChanged();
                                    },
                                    new Attribute[] { new UIListColumnAttribute(213) });

                                builder.Properties.Add(descriptor);
                            }
                        }
                    }

                    return builder.Create();
                }
            }
            /// <summary>
            /// Dictionary from property name to value that holds one row of the model list.
            /// </summary>
            private sealed class ModelCollectionItem : Dictionary<string, object?>
            {

            }
        }
    }
}
