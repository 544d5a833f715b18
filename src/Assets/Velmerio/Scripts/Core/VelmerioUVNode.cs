/*
 * Packs rectangles into a free area as a binary tree. Each leaf is free space, and a fit splits it
 * into a strip right of the placed rect and a strip below it. Area keeps its right and bottom
 * edges in Rect.width and Rect.height, so Width and Height subtract the origin.
 */
using UnityEngine;

namespace Velmerio.Unite
{
	public class VelmerioUVNode
	{
		// child nodes
		protected VelmerioUVNode[] children;
		
		// node's rectangle area
		protected Rect _area = new Rect();
		public Rect Area
		{
			get
			{
				return _area;
			}
			set
			{
				_area = value;
			}
		}
		public float X
		{
			get
			{
				return _area.x;
			}
		}
		public float Y
		{
			get
			{
				return _area.y;
			}
		}
		public float Width
		{
			get
			{
				return _area.width - _area.x;
			}
		}
		public float Height
		{
			get
			{
				return _area.height - _area.y;
			}
		}
		
		public VelmerioUVNode( Rect area )
		{
			_area = area;
		}
		
		~VelmerioUVNode()
		{
			children = null;
		}
		
		// Updates (inserts) node contents
		public VelmerioUVNode Insert( VelmerioQuad quad )
		{
			// when inserting the incoming quad itself, no need for checking if its first. Just send it to the other section of insert.
			return Insert( new Rect( 0f, 0f, quad.Width + VelmerioQuad.EdgeBleeding * 2, quad.Height + VelmerioQuad.EdgeBleeding * 2 ) );
		}
		/// <summary>
		/// Searches the first child before the second and returns null when nothing has room. For
		/// example, a 16x8 rect inserted into a 64x64 root returns Rect(0,0,16,8) and leaves free
		/// strips of 48x8 at (16,0) and 64x56 at (0,8).
		/// </summary>
		public VelmerioUVNode Insert( Rect area )
		{
			VelmerioUVNode result;
			if ( children != null )
			{
				result = this.children[0].Insert( area );
				if ( result == null )
				{
					return this.children[1].Insert( area );
				}
				return result;
			}
			else
			{
				result = new VelmerioUVNode( area );
				if ( result.Width <= Width && result.Height <= Height )
				{
					// Once split, this node stops being free space, so later inserts only search
					// its children.
					children = new VelmerioUVNode[2];
					children[0] = new VelmerioUVNode( new Rect( X + result.Width, Y, this._area.width, Y + result.Height) );
					children[1] = new VelmerioUVNode( new Rect( X, Y + result.Height, this._area.width, this._area.height ) );
					return new VelmerioUVNode( new Rect( X, Y, result.Width, result.Height ) );
				}
				else
				{
					return null;
				}
			}
		}
	}
}
