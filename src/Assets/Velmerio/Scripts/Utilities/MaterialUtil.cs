/*
 * Copies the source material's properties onto the existing dest material.
 */
using UnityEngine;

namespace Velmerio.Unite.Utilities
{
	public class MaterialUtil 
	{
        public static void Transfer(ref Material dest, Material source)
        {
			dest.CopyPropertiesFromMaterial( source );
        }
    }
}
