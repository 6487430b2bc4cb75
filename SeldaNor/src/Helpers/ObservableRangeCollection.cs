/*
 * ObservableCollection that adds, replaces or removes many items while raising one batch of
 * notifications instead of one per item. Changes go through the inner Items list, which raises no
 * events. Each method then sends Count and Item[] property changes plus a single collection
 * change. ReplaceRange clears and refills through AddRange in Reset mode, and Replace wraps one
 * item into ReplaceRange.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
namespace SeldaNor.Helpers
{
       public class ObservableRangeCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        public ObservableRangeCollection() : base() { }
        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection) { }

        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
        {
            if (collection == null) {throw new ArgumentNullException("collection");}

            // Throws if a CollectionChanged handler is changing the collection while it is being
            // notified.
            CheckReentrancy();

            if (notificationMode == NotifyCollectionChangedAction.Reset)
            {
                foreach (var i in collection)
                {
                    Items.Add(i);
                }

                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

                return;
            }

            int startIndex = Count;
            // A List<T> is used as is; any other sequence is copied so the event gets an IList of
            // exactly the added items.
            var itemsAdded = collection is List<T> ? (List<T>)collection : new List<T>(collection);

            foreach (var i in itemsAdded) {Items.Add(i);}

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // startIndex is the old Count: with 3 items and 2 added, the event reports the new
            // items at index 3 onward.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (System.Collections.IList)itemsAdded, startIndex));
        }

    public void ReplaceRange(IEnumerable<T> collection)
    {
        if (collection == null) {throw new ArgumentNullException("collection");}

        // The null check comes first, so a null argument leaves the current items in place.
        Items.Clear();

        AddRange(collection, NotifyCollectionChangedAction.Reset);
    }

    public void RemoveRange(IEnumerable<T> collection)
    {
        if (collection == null) {throw new ArgumentNullException("collection");}

        // Items.Remove drops only the first equal item and silently skips items that are not
        // present.
        foreach (var i in collection) {Items.Remove(i);}

        // Count and indexer change notices go out with the Reset, as in AddRange.
        OnPropertyChanged(new PropertyChangedEventArgs("Count"));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

    }

    public void Replace(T item){ ReplaceRange(new T[] { item }); }
}
}
