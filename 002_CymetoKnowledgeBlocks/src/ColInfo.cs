/*
 * Typed list wrappers over CollectionBase. CymetoControlCollection raises ItemAdded and
 * ItemRemoved per item, with the item as sender, and CollectionChanged for each public change;
 * AddRange and Clear suppress the per-item CollectionChanged with a flag and raise it once at the
 * end. The other collections, for PointF, GraphicsPath, Color, Pen and RectangleF, raise no events
 * and use OnValidate to refuse values of any other type. PenCollection also disposes each pen it
 * removes. All events carry null EventArgs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class CymetoControlCollection : CollectionBase
    {
        /// <summary>
        /// Set by AddRange and Clear so Add and Remove skip their own CollectionChanged; the batch
        /// method then raises it once.
        /// </summary>
        private bool _multiAddRemoveInProgress = false;

        public event EventHandler CollectionChanged;
        public event EventHandler ItemAdded;
        public event EventHandler ItemRemoved;

        /// <summary>
        /// Setting through the indexer raises none of this class's events.
        /// </summary>
        public CymetoControl this[int index]
        {
            get { return ((CymetoControl)List[index]); }
            set { List[index] = value; }
        }
        /// <summary>
        /// ItemAdded is raised before CollectionChanged; the latter is skipped inside a batch.
        /// </summary>
        public void Add(CymetoControl value)
        {
            List.Add(value);
            if (ItemAdded != null)
            {
                ItemAdded.Invoke(value, null);
            }

            if (_multiAddRemoveInProgress == false && CollectionChanged != null)
            {
                CollectionChanged.Invoke(this, null);
            }
        }
        /// <summary>
        /// Example: adding three controls raises ItemAdded three times and CollectionChanged once.
        /// An empty array still raises CollectionChanged once.
        /// </summary>
        public void AddRange(CymetoControl[] value)
        {
            _multiAddRemoveInProgress = true;
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
            _multiAddRemoveInProgress = false;

            if (CollectionChanged != null)
            {
                CollectionChanged.Invoke(this, null);
            }
        }
        public int IndexOf(CymetoControl value)
        {
            return List.IndexOf(value);
        }
        /// <summary>
        /// Unlike Add, this does not check the batch flag and raises CollectionChanged whenever it
        /// has listeners.
        /// </summary>
        public void Insert(int index, CymetoControl value)
        {
            List.Insert(index, value);
            if (ItemAdded != null)
            {
                ItemAdded.Invoke(value, null);
            }

            if (CollectionChanged != null)
            {
                CollectionChanged.Invoke(this, null);
            }
        }
        /// <summary>
        /// ItemRemoved is raised after the item leaves the list, then CollectionChanged unless a
        /// batch is running.
        /// </summary>
        public void Remove(CymetoControl value)
        {
            List.Remove(value);

            if (ItemRemoved != null)
            {
                ItemRemoved.Invoke(value, null);
            }

            if (_multiAddRemoveInProgress == false && CollectionChanged != null)
            {
                CollectionChanged.Invoke(this, null);
            }
        }
        public bool Contains(CymetoControl value)
        {
            return List.Contains(value);
        }
        /// <summary>
        /// Removes from the front one item at a time so each removal raises ItemRemoved, then
        /// raises CollectionChanged once. Because it hides rather than overrides the base Clear, a
        /// call through a CollectionBase reference runs the base method and raises no events.
        /// </summary>
        new public void Clear()
        {
            _multiAddRemoveInProgress = true;
            while (this.Count > 0)
            {
                this.Remove((CymetoControl)List[0]);
            }
            _multiAddRemoveInProgress = false;

            if (CollectionChanged != null)
            {
                CollectionChanged.Invoke(this, null);
            }
        }
        /// <summary>
        /// Swaps through the indexer, so no events are raised; equal indices leave the list
        /// unchanged.
        /// </summary>
        public void Switch(Int32 index1, Int32 index2)
        {
            CymetoControl switchCymetoControl = this[index1];
            this[index1] = this[index2];
            this[index2] = switchCymetoControl;
        }
    }
    /// <summary>
    /// Values are stored boxed; Contains, IndexOf and Remove match by value, so two PointF with the
    /// same coordinates are treated as the same entry.
    /// </summary>
    [Serializable]
    class PointFCollection : CollectionBase
    {
        public System.Drawing.PointF this[int index]
        {
            get { return ((System.Drawing.PointF)List[index]); }
            set { List[index] = value; }
        }
        public void Add(System.Drawing.PointF value)
        {
            List.Add(value);
        }
        public void AddRange(System.Drawing.PointF[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }
        public int IndexOf(System.Drawing.PointF value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, System.Drawing.PointF value)
        {
            List.Insert(index, value);
        }
        public void Remove(System.Drawing.PointF value)
        {
            List.Remove(value);
        }
        public bool Contains(System.Drawing.PointF value)
        {
            return List.Contains(value);
        }
        new public void Clear()
        {
            while (this.Count > 0)
            {
                this.Remove((System.Drawing.PointF)List[0]);
            }
        }
        /// <summary>
        /// Called by CollectionBase before values are stored; the check is on exact type, and a
        /// null value throws from GetType rather than from this ArgumentException.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != typeof(System.Drawing.PointF))
            {
                throw new ArgumentException("value must be of type PointF.", "value");
            }
        }
    }
    /// <summary>
    /// Unlike PenCollection, removing or clearing paths does not dispose them.
    /// </summary>
    class GraphicsPathCollection : CollectionBase
    {
        public System.Drawing.Drawing2D.GraphicsPath this[int index]
        {
            get { return ((System.Drawing.Drawing2D.GraphicsPath)List[index]); }
            set { List[index] = value; }
        }
        public void Add(System.Drawing.Drawing2D.GraphicsPath value)
        {
            List.Add(value);
        }
        public void AddRange(System.Drawing.Drawing2D.GraphicsPath[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }
        public int IndexOf(System.Drawing.Drawing2D.GraphicsPath value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, System.Drawing.Drawing2D.GraphicsPath value)
        {
            List.Insert(index, value);
        }
        public void Remove(System.Drawing.Drawing2D.GraphicsPath value)
        {
            List.Remove(value);
        }
        public bool Contains(System.Drawing.Drawing2D.GraphicsPath value)
        {
            return List.Contains(value);
        }
        new public void Clear()
        {
            while (this.Count > 0)
            {
                this.Remove((System.Drawing.Drawing2D.GraphicsPath)List[0]);
            }
        }
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != typeof(System.Drawing.Drawing2D.GraphicsPath))
            {
                throw new ArgumentException("value must be of type GraphicsPath.", "value");
            }
        }
    }
    /// <summary>
    /// Contains and IndexOf use Color.Equals, which also compares how the color was created:
    /// Color.Red does not match Color.FromArgb(255, 255, 0, 0).
    /// </summary>
    public class ColorCollection : CollectionBase
    {
        public Color this[int index]
        {
            get { return ((Color)List[index]); }
            set { List[index] = value; }
        }
        public void Add(Color value)
        {
            List.Add(value);
        }
        public void AddRange(Color[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }
        public int IndexOf(Color value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, Color value)
        {
            List.Insert(index, value);
        }
        public void Remove(Color value)
        {
            List.Remove(value);
        }
        public bool Contains(Color value)
        {
            return List.Contains(value);
        }
        new public void Clear()
        {
            while (this.Count > 0)
            {
                this.Remove((Color)List[0]);
            }
        }
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != typeof(System.Drawing.Color))
            {
                throw new ArgumentException("value must be of type Color.", "value");
            }
        }
    }
    /// <summary>
    /// Removal disposes the pen, so pens handed to this collection should not be used after they
    /// are removed.
    /// </summary>
    class PenCollection : CollectionBase
    {
        public System.Drawing.Pen this[int index]
        {
            get { return ((System.Drawing.Pen)List[index]); }
            set { List[index] = value; }
        }
        public void Add(System.Drawing.Pen value)
        {
            List.Add(value);
        }
        public void AddRange(System.Drawing.Pen[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }
        public int IndexOf(System.Drawing.Pen value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, System.Drawing.Pen value)
        {
            List.Insert(index, value);
        }
        public void Remove(System.Drawing.Pen value)
        {
            // The pen is disposed before it is taken out of the list, so it is disposed even if
            // the removal finds no match.
            value.Dispose();
            List.Remove(value);
        }
        public bool Contains(System.Drawing.Pen value)
        {
            return List.Contains(value);
        }
        /// <summary>
        /// Each removal disposes a pen, so clearing disposes all of them; the base Clear, reached
        /// through a CollectionBase reference, would not.
        /// </summary>
        new public void Clear()
        {
            while (this.Count > 0)
            {
                this.Remove((System.Drawing.Pen)List[0]);
            }
        }
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != typeof(System.Drawing.Pen))
            {
                throw new ArgumentException("value must be of type Pen.", "value");
            }
        }
    }
    /// <summary>
    /// Same pattern as PointFCollection, for RectangleF values compared by value.
    /// </summary>
    [Serializable]
    class RectangleFCollection : CollectionBase
    {
        public System.Drawing.RectangleF this[int index]
        {
            get { return ((System.Drawing.RectangleF)List[index]); }
            set { List[index] = value; }
        }
        public void Add(System.Drawing.RectangleF value)
        {
            List.Add(value);
        }
        public void AddRange(System.Drawing.RectangleF[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }
        public int IndexOf(System.Drawing.RectangleF value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, System.Drawing.RectangleF value)
        {
            List.Insert(index, value);
        }
        public void Remove(System.Drawing.RectangleF value)
        {
            List.Remove(value);
        }
        public bool Contains(System.Drawing.RectangleF value)
        {
            return List.Contains(value);
        }
        new public void Clear()
        {
            while (this.Count > 0)
            {
                this.Remove((System.Drawing.RectangleF)List[0]);
            }
        }
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != typeof(System.Drawing.RectangleF))
            {
                throw new ArgumentException("value must be of type RectangleF.", "value");
            }
        }
    }
}
