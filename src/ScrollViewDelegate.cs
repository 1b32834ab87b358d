/*
 * Item source for DynamicScrollView, which calls ObjectAtIndex for each index below Count and
 * destroys the objects on Clear.
 */
using UnityEngine;

public abstract class ScrollViewDelegate : MonoBehaviour
{
	 public abstract int Count
	 {
		 get;
	 }

	 public abstract GameObject ObjectAtIndex( int index );
	 
}
