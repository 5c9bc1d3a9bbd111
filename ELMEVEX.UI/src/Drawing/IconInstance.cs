/*
 * One size of an icon: the owning item, a size, and a callback that builds the image object.
 * Non-skinnable images are cached through a weak reference, so the garbage collector may reclaim
 * them and they are rebuilt on demand. Skinnable images are fetched from the callback on every
 * call. Two instances are equal when their items are equal and their sizes match, which lets the
 * collection find and replace instances by size.
 */
using System;
using JetBrains.Annotations;
using ELMEVEX.Utils;

namespace ELMEVEX.Drawing
{
    
    public sealed class IconInstance
    {
        [NotNull]
        private readonly IconItem m_item;
        [CanBeNull]
        private Func<object> m_imageProvider;
        /// <summary>
        /// Stays null until the first non-skinned GetImage call, and is cleared again by
        /// InternalDispose.
        /// </summary>
        [CanBeNull]
        private WeakReference m_image;

        public int Size { get; }

        [NotNull]
        internal IconItem Item => m_item;

        [CanBeNull]
        internal Func<object> ImageProvider => m_imageProvider;

        public IconInstance(
            [NotNull] IconItem item, 
            int size, 
            [NotNull] Func<object> imageProvider)
        {
            Guard.ArgumentNotNull(item, nameof(item));
            Guard.ArgumentNotNull(imageProvider, nameof(imageProvider));
            // -1 denotes a size-independent instance such as a font glyph; any other size must be
            // positive.
            if (size != -1)
                Guard.ArgumentPositive(size, nameof(size));

            m_item = item;
            m_imageProvider = imageProvider;
            Size = size;
        }

        [CanBeNull]
        public object GetImage()
        {
            // Skinnable images skip the cache entirely, so the callback runs on every call.
            if (m_item.SupportSkinning)
                return m_imageProvider();

            object result;
            if (m_image == null)
            {
                m_image = new WeakReference(result = m_imageProvider());
            }
            else
            {
                result = m_image.Target;
                // The weakly held image was collected, so it is rebuilt and stored back into the
                // same reference.
                if (result == null)
                    m_image.Target = result = m_imageProvider();
            }
            return result;
        }

        [NotNull]
        public override string ToString()
        {
            return $"{Size}x{Size}";
        }

        private bool Equals(IconInstance other)
        {
            return Equals(m_item, other.m_item) && Size == other.Size;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return obj is IconInstance instance && Equals(instance);
        }

        public override int GetHashCode()
        {
            return ((m_item != null ? m_item.GetHashCode() : 0) * 397) ^ Size;
        }

        /// <summary>
        /// Disposes the cached image if it is still alive and disposable, then drops the callback,
        /// so the instance produces no images afterwards.
        /// </summary>
        internal void InternalDispose()
        {
            if (m_image != null)
            {
                var obj = m_image.Target;
                if (obj is IDisposable disposable)
                    disposable.Dispose();
                m_image = null;
            }
            m_imageProvider = null;
        }

        [ContractAnnotation("left:null => right:null; left:notnull => right:notnull")]
        public static bool operator ==(IconInstance left, IconInstance right)
        {
            return Equals(left, right);
        }

        [ContractAnnotation("left:null => right:notnull; left:notnull => right:canbenull")]
        public static bool operator !=(IconInstance left, IconInstance right)
        {
            return !Equals(left, right);
        }
    }
}
