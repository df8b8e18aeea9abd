/*
 * Keeps key-value nodes in a list ordered by a caller's comparator, which returns a negative, zero
 * or positive result. Add finds each slot by binary search, and an index past the end returns
 * null.
 */
using UnityEngine;

public class SortedBetterList<keyType, valueType> {

	
	public SortedBetterList(System.Func<keyType,keyType, float> comp) {
		comparator = comp;
		
		_Count = 0;
		
		ListItself = new BetterList<Node>();
	}

	/// <summary>
	/// _Count tracks the list size and is kept in step by Add, RemoveAt and Clear.
	/// </summary>
	public int Count { get {return _Count; } }
	
	public Node this[int i] {
		get { 
			if ( i < ListItself.size ) {
				return ListItself[i];
			}
			return null;
		}
	}
	
	public void Add(keyType key, valueType value) {
		int left = 0, right = ListItself.size, mid = 0;
		
		// A greater key moves left past mid and a smaller key pulls right down to mid. The node is
		// inserted at the index where the two meet.
		while ( left != right ) {
			mid = (left + right)/2;
			float comp = comparator(key,ListItself[mid].key);
			
			if ( comp >= 0 ) {
				if ( left == mid ) 	left += 1 ;
				else				left = mid;
			}
			
			if ( comp <=0 ) {
				if ( right == mid ) left = mid;
				else			   right = mid;
			}
		}
		
		ListItself.Insert(left, new Node(key,value));
		
		_Count ++;
	}
	
	public void RemoveAt(int i) {
		ListItself.RemoveAt(i);
		_Count --;
	}
	
	public void Clear() {
		ListItself.Clear();
		_Count = 0;
	}

	public class Node {
		public Node(keyType key, valueType value) {
			this.key = key;
			this.value = value;
		}
		
		public keyType    key;
		public valueType  value;
		
	}
	
	System.Func<keyType,keyType, float> comparator;
	
	BetterList<Node> ListItself;
	
	int _Count;
}
