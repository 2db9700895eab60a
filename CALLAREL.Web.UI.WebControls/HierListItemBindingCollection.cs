/*
 * Stores the HierListItemBinding objects of a HierList, with view-state tracking supplied by
 * StateManagedCollection, and picks the binding that applies to a given data member and depth. The
 * typed Add, Insert, Remove and indexer members go through the IList interface, so the base
 * collection's validation and change hooks run. OnValidate, OnRemoveComplete and OnClear keep a
 * cached catch-all binding (depth -1, empty data member). GetBinding falls back on that binding
 * when nothing better matches.
 */
using System;
using System.Collections;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;

namespace CALLAREL.Web.UI.WebControls
{
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class HierListItemBindingCollection : StateManagedCollection
    {
        /// <summary>
        /// This is the only known type, so CreateKnownType can rebuild every saved item as a
        /// HierListItemBinding when state is loaded.
        /// </summary>
        private static readonly Type[] knownTypes = new Type[] { typeof(HierListItemBinding) };
        /// <summary>
        /// The cache can go stale if a binding's Depth or DataMember changes after it is stored, so
        /// GetBinding checks it again before use.
        /// </summary>
        private HierListItemBinding _defaultBinding;

        private HierList _owner;

        private HierListItemBindingCollection()
        {
        } // clever trick to prevent parameterless new() from being called!

        internal HierListItemBindingCollection(HierList owner)
        {
            _owner = owner;
        }

        public int Add(HierListItemBinding binding)
        {
            return ((IList)this).Add(binding);
        }

        public bool Contains(HierListItemBinding binding)
        {
            return ((IList)this).Contains(binding);
        }

        public void CopyTo(HierListItemBinding[] array, int index)
        {
            base.CopyTo(array, index);
        }

        /// <summary>
        /// The index is ignored because there is only one known type.
        /// </summary>
        protected override object CreateKnownType(int index)
        {
            return new HierListItemBinding();
        }

        /// <summary>
        /// Scans in collection order, keeps the first qualifying binding, and leaves null if none
        /// qualifies.
        /// </summary>
        private void FindDefaultBinding()
        {
            _defaultBinding = null;
            foreach (HierListItemBinding item in this) {
                if (item.Depth == -1 && item.DataMember.Length == 0) {
                    _defaultBinding = item;
                    break;
                }
            }
        }

        /// <summary>
        /// An exact depth and data member match returns at once, while weaker candidates are
        /// ranked. Example: for ("Orders", 2) with items [depth 2 "", depth -1 "Orders"], the first
        /// item gives state 1, the second outranks it with state 2 and is returned.
        /// </summary>
        internal HierListItemBinding GetBinding(string dataMember, int depth)
        {
            HierListItemBinding result = null;
            int state = 0;

            // An empty request becomes null, so it never equals a binding's empty DataMember in
            // string.Equals. Such bindings are reached only through the state 1 path or the
            // default.
            if (dataMember != null && dataMember.Length == 0) {
                dataMember = null;
            }

            foreach (HierListItemBinding item in this) {
                if (item.Depth == depth) {
                    // we are at the recordset/depth we are
                    // looking for.  it has to match on
                    // depth and datamember all else
                    // is discarded.
                    if (string.Equals(item.DataMember,
                            dataMember, StringComparison.CurrentCultureIgnoreCase)) {
                        return item;
                    }
                    else if (state < 1 && item.DataMember.Length == 0) {
                        // watch out - we are overriding our basic
                        // match here.
                        result = item;
                        state = 1;
                    }
                }
                else if (string.Equals(item.DataMember, dataMember, StringComparison.CurrentCultureIgnoreCase) && state < 2
                    && item.Depth == -1) {
                    // we don't do any overrideing with these
                    // because the best is best.  
                    result = item;
                    state = 2;
                }
            }

            // The default is used only when no candidate was found. It is rescanned if it no
            // longer has depth -1 and an empty data member.
            if (result != null || _defaultBinding == null) {
                return result;
            }
            if (_defaultBinding.Depth == -1 && _defaultBinding.DataMember.Length == 0) {
                return _defaultBinding;
            }
            FindDefaultBinding();
            return _defaultBinding;
        }

        protected override Type[] GetKnownTypes()
        {
            return knownTypes;
        }

        public int IndexOf(HierListItemBinding value)
        {
            return ((IList)this).IndexOf(value);
        }

        public void Insert(int index, HierListItemBinding binding)
        {
            ((IList)this).Insert(index, binding);
        }

        protected override void OnClear()
        {
            _defaultBinding = null;
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            // A rescan is needed only when the removed item was the cached default.
            if (value == _defaultBinding) {
                FindDefaultBinding();
            }
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            HierListItemBinding binding = value as HierListItemBinding;
            // Each qualifying binding that passes validation replaces the cache. The latest one
            // added or set becomes the default, while FindDefaultBinding picks the first in order.
            if (binding != null && binding.DataMember.Length == 0 &&
                binding.Depth == -1) {
                _defaultBinding = binding;
            }
        }

        public void Remove(HierListItemBinding binding)
        {
            ((IList)this).Remove(binding);
        }

        public void RemoveAt(int index)
        {
            ((IList)this).RemoveAt(index);
        }

        protected override void SetDirtyObject(object o)
        {
            // Objects that are not bindings are ignored when the base collection marks items
            // dirty.
            if (o is HierListItemBinding) {
                ((HierListItemBinding)o).SetDirty();
            }
        }

        public HierListItemBinding this[int index]
        {
            get { return ((IList)this)[index] as HierListItemBinding; }
            set { ((IList)this)[index] = value; }
        }
    }
}
