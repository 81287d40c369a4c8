using System;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

/// <summary>
/// Managed view over one native software-version record; every getter and setter reads or writes
/// that record, so no member may be used after Dispose.
/// </summary>
public partial class WSoftwareVersion : IDisposable
{
	private unsafe SoftwareVersion* _softVer;

	private unsafe void ReleaseNative()
	{
		Module1.delete(_softVer, 28uL);
		// Keeps this wrapper reachable until the native call returns, so a finalizer cannot free
		// the record mid-call; the same pattern follows every native access below.
		GC.KeepAlive(this);
	}

	public unsafe int Version
	{
		get
		{
			// The native field is unsigned; values above int.MaxValue come back negative through
			// the int cast, and setters cast back, so the bits round-trip unchanged.
			uint result = Module1.GetVersion(_softVer);
			GC.KeepAlive(this);
			return (int)result;
		}
		set
		{
			Module1.SetVersion(_softVer, (uint)value);
			GC.KeepAlive(this);
		}
	}

	public unsafe int Revision
	{
		get
		{
			uint result = Module1.GetRevision(_softVer);
			GC.KeepAlive(this);
			return (int)result;
		}
		set
		{
			Module1.SetRevision(_softVer, (uint)value);
			GC.KeepAlive(this);
		}
	}

	public unsafe int Prototype
	{
		get
		{
			uint result = Module1.GetPrototype(_softVer);
			GC.KeepAlive(this);
			return (int)result;
		}
		set
		{
			Module1.SetPrototype(_softVer, (uint)value);
			GC.KeepAlive(this);
		}
	}

	public unsafe uint CanNumber
	{
		get
		{
			uint result = Module1.GetCanNumber(_softVer);
			GC.KeepAlive(this);
			return result;
		}
		set
		{
			Module1.SetCanNumber(_softVer, value);
			GC.KeepAlive(this);
		}
	}

	public unsafe uint HardwareVersion
	{
		get
		{
			uint result = Module1.GetHardwareVersion(_softVer);
			GC.KeepAlive(this);
			return result;
		}
		set
		{
			Module1.SetHardwareVersion(_softVer, value);
			GC.KeepAlive(this);
		}
	}

	public unsafe int PartNumber
	{
		get
		{
			uint result = Module1.GetPartNumber(_softVer);
			GC.KeepAlive(this);
			return (int)result;
		}
		set
		{
			Module1.SetPartNumber(_softVer, (uint)value);
			GC.KeepAlive(this);
		}
	}

	public unsafe ProductIdentification ProductTypeIdentification
	{
		get
		{
			// Codes 0, 47, 48 and 49 map to named members; any other code reads as the member it
			// names, or as Unknown when no member has it.
			uint num = Module1.GetProductTypeIdentification(_softVer);
			switch (num)
			{
			case 0u:
				GC.KeepAlive(this);
				return ProductIdentification.Unknown;
			case 47u:
				GC.KeepAlive(this);
				return ProductIdentification.RawData;
			case 48u:
				GC.KeepAlive(this);
				return ProductIdentification.AntiCollision;
			default:
				if (num != 49)
				{
					return Enum.IsDefined(typeof(ProductIdentification), (int)num) ? (ProductIdentification)num : ProductIdentification.Unknown;
				}
				GC.KeepAlive(this);
				return ProductIdentification.Navigation;
			}
		}
		set
		{
			// For an int-backed enum GetHashCode yields the underlying value, so Navigation stores
			// 49.
			Module1.SetProductTypeIdentification(_softVer, (uint)value.GetHashCode());
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Marshalled as a one-byte bool for native callers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool operator ==(WSoftwareVersion pComp1, WSoftwareVersion pComp2)
	{
		if ((object)pComp1 == null || (object)pComp2 == null)
		{
			return (object)pComp1 == (object)pComp2;
		}
		if (Module1.GetVersion(pComp1._softVer) == Module1.GetVersion(pComp2._softVer))
		{
			GC.KeepAlive(pComp1);
			GC.KeepAlive(pComp2);
			if (Module1.GetRevision(pComp1._softVer) == Module1.GetRevision(pComp2._softVer))
			{
				GC.KeepAlive(pComp1);
				GC.KeepAlive(pComp2);
				if (Module1.GetPrototype(pComp1._softVer) == Module1.GetPrototype(pComp2._softVer))
				{
					GC.KeepAlive(pComp1);
					GC.KeepAlive(pComp2);
					if (Module1.GetHardwareVersion(pComp1._softVer) == Module1.GetHardwareVersion(pComp2._softVer))
					{
						GC.KeepAlive(pComp1);
						GC.KeepAlive(pComp2);
						if (Module1.GetCanNumber(pComp1._softVer) == Module1.GetCanNumber(pComp2._softVer))
						{
							GC.KeepAlive(pComp1);
							GC.KeepAlive(pComp2);
							if (Module1.GetPartNumber(pComp1._softVer) == Module1.GetPartNumber(pComp2._softVer) && pComp1.ProductTypeIdentification == pComp2.ProductTypeIdentification)
							{
								return true;
							}
							return false;
						}
						return false;
					}
					return false;
				}
				return false;
			}
			return false;
		}
		GC.KeepAlive(pComp1);
		GC.KeepAlive(pComp2);
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool operator !=(WSoftwareVersion pComp1, WSoftwareVersion pComp2)
	{
		if ((object)pComp1 == null || (object)pComp2 == null)
		{
			return (object)pComp1 != (object)pComp2;
		}
		if (Module1.GetVersion(pComp1._softVer) != Module1.GetVersion(pComp2._softVer))
		{
			GC.KeepAlive(pComp1);
			GC.KeepAlive(pComp2);
			return true;
		}
		GC.KeepAlive(pComp1);
		GC.KeepAlive(pComp2);
		if (Module1.GetRevision(pComp1._softVer) != Module1.GetRevision(pComp2._softVer))
		{
			GC.KeepAlive(pComp1);
			GC.KeepAlive(pComp2);
			return true;
		}
		GC.KeepAlive(pComp1);
		GC.KeepAlive(pComp2);
		if (Module1.GetPrototype(pComp1._softVer) != Module1.GetPrototype(pComp2._softVer))
		{
			GC.KeepAlive(pComp1);
			GC.KeepAlive(pComp2);
			return true;
		}
		GC.KeepAlive(pComp1);
		GC.KeepAlive(pComp2);
		if (Module1.GetHardwareVersion(pComp1._softVer) != Module1.GetHardwareVersion(pComp2._softVer))
		{
			GC.KeepAlive(pComp1);
			GC.KeepAlive(pComp2);
			return true;
		}
		GC.KeepAlive(pComp1);
		GC.KeepAlive(pComp2);
		if (Module1.GetCanNumber(pComp1._softVer) != Module1.GetCanNumber(pComp2._softVer))
		{
			GC.KeepAlive(pComp1);
			GC.KeepAlive(pComp2);
			return true;
		}
		GC.KeepAlive(pComp1);
		GC.KeepAlive(pComp2);
		if (Module1.GetPartNumber(pComp1._softVer) != Module1.GetPartNumber(pComp2._softVer))
		{
			GC.KeepAlive(pComp1);
			GC.KeepAlive(pComp2);
			return true;
		}
		GC.KeepAlive(pComp1);
		GC.KeepAlive(pComp2);
		if (pComp1.ProductTypeIdentification != pComp2.ProductTypeIdentification)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The record is freed only on an explicit Dispose; a false disposing argument frees nothing.
	/// </summary>
	protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing && _softVer != null)
		{
			Module1.delete(_softVer, 28uL);
			_softVer = null;
			GC.KeepAlive(this);
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
