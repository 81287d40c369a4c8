/*
 * Holds a pointer to a native LED structure and exposes its contamination, status and logo flags
 * as bool properties that read and write through Module1 calls. Equality compares the two
 * wrappers' three flags rather than the pointers. Dispose(true) deletes the native structure once
 * and nulls the pointer, so the properties and the equality operators must not be used after
 * disposal.
 */
using System;
using System.Runtime.InteropServices;
namespace Quavovik.AgvSensorWrapper.Structs {

	// Definition into Quavovik.AgvSensorWrapper namespace
	// Wrapper for the AgvSensorLeds structure.

	public class WAgvSensorLeds: IDisposable {

		// Destructor
		private unsafe void Destroy()
		{
			Module1.delete(_AgvSensorLeds, 3);
			GC.KeepAlive(this);
		}
		
		// Implementation of the overloaded equality operator
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool operator ==(WAgvSensorLeds pComp1, WAgvSensorLeds pComp2)
		{
			return LedsMatch(pComp1, pComp2);
		}
		
		// Implementation of the overloaded inequality operator
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool operator !=(WAgvSensorLeds pComp1, WAgvSensorLeds pComp2)
		{
			return !LedsMatch(pComp1, pComp2);
		}
		
		// Compares the three led states of both structures
		private static unsafe bool LedsMatch(WAgvSensorLeds pComp1, WAgvSensorLeds pComp2)
		{
			// Same reference, including both null, is equal; exactly one null is unequal, checked
			// before any pointer is read.
			if (ReferenceEquals(pComp1, pComp2))
				return true;
			if (ReferenceEquals(pComp1, null) || ReferenceEquals(pComp2, null))
				return false;
			// Flags are compared in order contamination, status, logo, returning false at the
			// first mismatch; for example, equal contamination but different status returns false
			// without reading either logo flag.
			bool first = Module1.GetContaminationLed(pComp1._AgvSensorLeds);
			// Keeps the wrapper reachable until the native read has returned, the same pattern
			// that follows every Module1 call here.
			GC.KeepAlive(pComp1);
			bool second = Module1.GetContaminationLed(pComp2._AgvSensorLeds);
			GC.KeepAlive(pComp2);
			if (first != second)
				return false;
			first = Module1.GetStatusLed((SensorLeds*)(pComp1._AgvSensorLeds));
			GC.KeepAlive(pComp1);
			second = Module1.GetStatusLed((SensorLeds*)(pComp2._AgvSensorLeds));
			GC.KeepAlive(pComp2);
			if (first != second)
				return false;
			first = Module1.GetLogoLed((SensorLeds*)(pComp1._AgvSensorLeds));
			GC.KeepAlive(pComp1);
			second = Module1.GetLogoLed((SensorLeds*)(pComp2._AgvSensorLeds));
			GC.KeepAlive(pComp2);
			return first == second;
		}
		
		// Implementation of the property ContaminationLed
		public unsafe bool ContaminationLed {
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool ret = Module1.GetContaminationLed(_AgvSensorLeds);
				GC.KeepAlive(this);
				return ret;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Module1.SetContaminationLed(_AgvSensorLeds, value);
				GC.KeepAlive(this);
			}
		}
		
		// Implementation of the property StatusLed
		public unsafe bool StatusLed {
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool ret = Module1.GetStatusLed((SensorLeds*)(_AgvSensorLeds));
				GC.KeepAlive(this);
				return ret;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Module1.SetStatusLed((SensorLeds*)(_AgvSensorLeds), value);
				GC.KeepAlive(this);
			}
		}
		
		// Implementation of the property LogoLed
		public unsafe bool LogoLed {
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool ret = Module1.GetLogoLed((SensorLeds*)(_AgvSensorLeds));
				GC.KeepAlive(this);
				return ret;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Module1.SetLogoLed((SensorLeds*)(_AgvSensorLeds), value);
				GC.KeepAlive(this);
			}
		}
		
		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			// The null check plus the reset below mean a second Dispose call skips the delete
			// instead of freeing the same structure twice.
			if (A_0 && _AgvSensorLeds != null)
			{
				Module1.delete(_AgvSensorLeds, 3);
				_AgvSensorLeds = null;
				GC.KeepAlive(this);
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
		private unsafe AgvSensorLeds* _AgvSensorLeds;
		
		// Return pointer to unmanaged object
		public unsafe AgvSensorLeds* __native {
			// Returns the raw pointer still owned by this wrapper; it is null after Dispose and
			// must not be deleted by the caller.
			get
			{
				return _AgvSensorLeds;
			}
		}
		
	}  // WAgvSensorLeds
	
}
