/*
 * Writes to the Unity console only while the static ACTIVE flag is set, and that flag can be
 * switched off at run time.
 */
using UnityEngine;

namespace Velmerio.Unite.Utilities
{
	public class DebugUtil
	{
		public static bool ACTIVE = true;

		public static void Log( object message )
		{
			if ( ACTIVE )
			{
				Debug.Log( message );
			}
		}

		public static void Log( object message, Object context )
		{
			if ( ACTIVE )
			{
				Debug.Log( message, context );
			}
		}

        /// <summary>
        /// Passing always as true logs even when ACTIVE is false.
        /// </summary>
        public static void Log(object message, bool always)
        {
            if (ACTIVE || always)
            {
                Debug.Log(message);
            }
        }

		public static void Log( object message, Object context, bool always )
		{
			if ( ACTIVE || always)
			{
				Debug.Log( message, context );
			}
		}
	}
}
