#region Using directives
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Collections;
#endregion
namespace CALLAREL.Web.UI.WebControls
{
	/// <summary>
	/// It implements all the necessary methods to correclty maintain the state across
	/// postbacks.
	/// </summary>
	public sealed class HierListItemCollection : IList, IStateManager
	{
		#region member variables
		/// <summary>
		/// The owning list control, used to create items while loading state.
		/// </summary>
		private HierList _root;
		private ArrayList _items;
		private bool _isTrackingViewState;
		/// <summary>
		/// Set once items are inserted, replaced, removed or cleared while tracking. It stays set
		/// after a Pair is loaded.
		/// </summary>
		private bool _saveAll;

		#endregion

		#region constructor
		public HierListItemCollection()
		{
			_items = new ArrayList();
		}
		#endregion

		#region Methoden
		/// <summary>
		/// Returns the HierListItem at the specified 0-based index
		/// </summary>
		public HierListItem this[int index]
		{
			get{ return (HierListItem) _items[index]; }
		}
		/// <summary>
		/// Returns the HierListItem at the specified 0-based index
		/// </summary>
		object IList.this[int index]
		{
			get{ return _items[index]; }
			// The cast rejects objects that are not HierListItem.
			set
			{
				_items[index] = (HierListItem) value;

				// A replacement while tracking is tracked itself, and the whole collection is saved,
				// as after an insert.
				if (_isTrackingViewState)
				{
					((IStateManager) value).TrackViewState();
					_saveAll = true;
				}
			}
		}
		/// <summary>
		/// Adds a HierListItem to the end of the collection
		/// </summary>
		public int Add(HierListItem item)
		{
			if (item == null) 
			{
				throw new System.ArgumentNullException("Item cannot be null.");
			}

			// Insert it
			_items.Add(item);

			// Start tracking view state for the new item and mark it as dirty
			// if we are tracking view state
			if (_isTrackingViewState)
			{
				((IStateManager) item).TrackViewState();
				// A new item is marked dirty so that its full state is saved with its index and
				// can be recreated on the next request.
				item.SetDirty();
				
			}

			// Return the position to which the item was added
			return _items.Count - 1;
		}
	
		/// <summary>
		/// Clears all items from the collection
		/// </summary>
		public void Clear()
		{
			_items.Clear();

			// Clearing before tracking starts is part of the initial state and needs no saving.
			if (_isTrackingViewState)
			{
				_saveAll = true;
			}
		}
		/// <summary>
		/// Determines if the collection contains the specified item
		/// </summary>
		public bool Contains(HierListItem item)
		{
			// A null item is never contained. This also covers non-item objects passed through
			// IList.Contains.
			if (item == null)
			{
				return false;
			}

			return _items.Contains(item);
		}

		/// <summary>
		/// Returns the index of the specified item or -1 if it is not in the collection
		/// </summary>
		public int IndexOf(HierListItem item)
		{
			if (item == null)
			{
				throw new System.ArgumentNullException("Item cannot be null.");
			}

			return _items.IndexOf(item);
		}
		/// <summary>
		/// Adds the specified HierListItem to the collection at the specified index
		/// </summary>
		public void Insert(int index, HierListItem item)
		{
			if (item == null) 
			{
				throw new System.ArgumentNullException("Item cannot be null.");
			}

			// Insert it
			_items.Insert(index, item);

			// Mark all the items as dirty if we are tracking view state
			if (_isTrackingViewState)
			{
				((IStateManager) item).TrackViewState();
				// Inserting shifts the positions of later items, so the whole collection is saved
				// instead of index-based changes.
				_saveAll = true;
			}
		}
	
		/// <summary>
		/// Removes the HierListItem at the specified 0-based index
		/// </summary>
		public void RemoveAt(int index)
		{
			_items.RemoveAt(index);

			// Mark all the items as dirty if we are tracking view state
			if (_isTrackingViewState)
			{
				// Removal shifts the positions of later items, so the whole collection is saved.
				_saveAll = true;
			}

		}
		
		/// <summary>
		/// Removes the specified HierListItem
		/// </summary>
		public void Remove(HierListItem item)
		{
			if (item == null) 
			{
				throw new System.ArgumentNullException("Item cannot be null.");
			}
			
			// Now remove the item from the list
			int index = IndexOf(item);
			// An item that is not in the collection is ignored.
			if (index >= 0)
			{
				RemoveAt(index);
			}
		}
		/// <summary>
		/// Returns an enumerator which contains all the items in the collection
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}
		/// <summary>
		/// Returns the number of items in the collection
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Count
		{
			get{ return _items.Count; }
		}

		/// <summary>
		///  Copies the HierListItemCollection object or a portion of it to a one-dimensional array, 
		///  starting at the specified index of the array. See MSDN
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			_items.CopyTo(array, index);
		}

		/// <summary>
		///  Gets or sets a value that indicates whether access to the collection is synchronized, 
		///  that is, thread safe. See MSDN 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool IsSynchronized
		{
			get
			{
				return false; // not synchronized
			}
		}

		/// <summary>
		///  Gets an object that can be used to synchronize the collection. 
		///  See MSDN
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SyncRoot
		{
			get
			{
				return this; // no ancestor,so return ourself
			}
		}

		/// <summary>
		/// Gets a value indicating whether the HierListItemCollection object is of fixed size. See MSDN 
		/// </summary>
		bool IList.IsFixedSize 
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the HierListItemCollection object is read-only. See MSDN 
		/// </summary>
		bool IList.IsReadOnly 
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Adds an item to the HierListItemCollection object. See MSDN 
		/// </summary>
		int IList.Add(object item)
		{
			if (item == null) 
			{
				throw new ArgumentNullException("item");
			}
			if (!(item is HierListItem)) 
			{
				throw new ArgumentException("item must be a UlItem");
			}
			return Add((HierListItem) item);
		}

		/// <summary>
		/// Removes all elements from the HierListItemCollection object. See MSDN 
		/// </summary>
		void IList.Clear() 
		{
			Clear();
		}

		/// <summary>
		/// Determines whether a element is in the HierListItemCollection object. See MSDN 
		/// </summary>
		bool IList.Contains(object item) 
		{
			return Contains(item as HierListItem);
		}

		/// <summary>
		/// Retrieves the index of a specified object in the HierListItemCollection object. See MSDN 
		/// </summary>
		int IList.IndexOf(object item) 
		{
			if (item == null) 
			{
				throw new ArgumentNullException("item");
			}
			if (!(item is HierListItem)) 
			{
				throw new ArgumentException("item must be a UlItem");
			}
			return IndexOf((HierListItem) item);
		}

		/// <summary>
		/// Inserts an element into the HierListItemCollection object at the specified index. See MSDN 
		/// </summary>
		void IList.Insert(int index, object item) 
		{
			if (item == null) 
			{
				throw new ArgumentNullException("item");
			}
			if (!(item is HierListItem)) 
			{
				throw new ArgumentException("item must be a UlItem");
			}
			Insert(index, (HierListItem) item);
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the HierListItemCollection object. See MSDN 
		/// </summary>
		void IList.Remove(object item) 
		{
			if (item == null) 
			{
				throw new ArgumentNullException("item");
			}
			if (!(item is HierListItem)) 
			{
				throw new ArgumentException("item must be a UlItem");
			}
			Remove((HierListItem) item);
		}

		/// <summary>
		/// Removes the element at the specified index of the HierListItemCollection object. See MSDN 
		/// </summary>
		void IList.RemoveAt(int index) 
		{
			RemoveAt(index);
		}

		#region State Management

		/// <summary>
		/// Returns whether it is tracking view state
		/// </summary>
		bool IStateManager.IsTrackingViewState
		{
			get { return _isTrackingViewState; }
		}

		/// <summary>
		/// Returns whether it is tracking view state
		/// </summary>
		public bool IsTrackingViewState_
		{
			get { return _isTrackingViewState; }
		}

		/// <summary>
		/// Loads the state of the collection
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null)
			{
				return;
			}
			else if (savedState is Pair) 
			{
				// The item was previously cleared and now a new set of items
				// has been added

				_saveAll = true;

				// The Pair holds one type code and one item state per item, in collection order.
				// The list is rebuilt from scratch.
				Pair savedPair =(Pair) savedState;
				ArrayList typeArray = (ArrayList) savedPair.First;
				ArrayList itemArray = (ArrayList) savedPair.Second;
				int count = typeArray.Count;
				_items = new ArrayList(count);


				for (int i = 0; i < count; i++) 
				{
					HierListItem item = null;
					
                  // Item creation goes through ControlRoot, so it must be set before view state is
                  // loaded.
                  if ( ((char) typeArray[i]).Equals('c')) item=  this.ControlRoot.CreateItemInternal();

					// Add the item to the collection
					Add(item);

					// Now load the viewstate for this item
					((IStateManager) item).LoadViewState(itemArray[i]);
				}

			}
			else 
			{
				// The previously collection has not been cleared
				// Some items might have been added, removed or updated

				Triplet savedTriplet = (Triplet) savedState;
				ArrayList indexArray = (ArrayList) savedTriplet.First;
				ArrayList typeArray =(ArrayList) savedTriplet.Second;
				ArrayList itemArray = (ArrayList) savedTriplet.Third;

				// Indexes are ascending. Each one below Count reloads the existing item at that
				// position. Each one at or past Count appends a new item. For example, with 3
				// items rebuilt and saved indexes {1, 3}, item 1 is reloaded and index 3 becomes
				// the fourth item.
				for (int i = 0; i < indexArray.Count; i++)
				{
					int index = (int) indexArray[i];

					if (index < Count)
					{
						// An existing item has been updated						
						foreach (HierListItem item in _items)
						{
							// Items reach the control root through ControlRoot, so it is assigned
							// to every item before one of them loads its state.
							item.ControlRoot = _root;
						}
						((IStateManager) _items[index]).LoadViewState(itemArray[i]);
					}
					else
					{
						// A new item has been added
						HierListItem item = null;
						item = this.ControlRoot.CreateItemInternal();
						// Add marks the new item dirty while tracking, so it is saved again on the
						// next request.
						Add(item);
						((IStateManager) item).LoadViewState(itemArray[i]);
					}
				}
			}
		}
		/// <summary>
		/// Tells the collection to maintain any future state changes
		/// </summary>
		void IStateManager.TrackViewState()
		{
			// Items already present when tracking starts begin tracking too, so their later
			// changes count as dirty.
			_isTrackingViewState = true;

			// Turn individual state tracking on for every item as well
			if (_items != null)
			{
				foreach (HierListItem item in _items)
				{
					((IStateManager) item).TrackViewState();
				}
			}
		}
		/// <summary>
		/// Saves the state of the items in the collection
		/// </summary>
		object IStateManager.SaveViewState()
		{
			// Insert, replacement, RemoveAt or Clear during tracking set _saveAll, because saved
			// indexes would no longer find the same items. Every item is then saved in full, as a
			// Pair of type codes and item states.
			if (_saveAll) 
			{
				// The collection has been cleared
				// so we must save all the items
				
				// Cache list of types so that we can reconstruct them later
				ArrayList typeArray = new ArrayList(Count);
				ArrayList itemArray = new ArrayList(Count);

				for (int i = 0; i < Count; i++)
				{
					HierListItem item = (HierListItem)_items[i];

					// Mark all the items as dirty
					item.SetDirty();
					typeArray.Add('c');
					itemArray.Add(((IStateManager) item).SaveViewState());
				}

				// An empty collection saves an empty Pair too, so LoadViewState restores it empty.
				return new Pair(typeArray, itemArray);
			}
			else 
			{
				// Save add/remove state info
				ArrayList indexArray = new ArrayList();
				ArrayList typeArray = new ArrayList();
				ArrayList itemArray = new ArrayList();

				// Only items whose SaveViewState returns non-null are stored, with their position.
				// Indexes are therefore in ascending order.
				for (int i = 0; i < Count; i++)
				{
					HierListItem item = (HierListItem)_items[i];

					// Save state if the item is dirty
					object itemState = ((IStateManager) item).SaveViewState();
					if (itemState != null)
					{
						itemArray.Add(itemState);
						indexArray.Add(i);
						typeArray.Add('c');
					}
				}

				// With no changed item the collection saves null, keeping view state small.
				if (indexArray.Count > 0)
				{
					// Save only if there are changes
					return new Triplet(indexArray, typeArray, itemArray);
				}
				else
				{
					return null;
				}
			}
		}
		#endregion State Management

		#region Public properties
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal HierList ControlRoot 
		{
			get
			{
				return _root;
			}
			set
			{
				_root = value;
			}
		}

		#endregion public properties
		#endregion Methoden
	}
}
