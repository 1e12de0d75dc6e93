// Stand-in: the native types of the mixed-mode module's C++ half, the C++ standard library and
// the Windows SDK. Managed code reaches them only through pointers, so each is an opaque struct.

namespace std
{
	internal struct _Container_base0 { }
	internal struct _Exact_args_t { }
	internal struct _Fake_allocator { }
	internal struct _Fake_proxy_ptr_impl { }
	internal struct _Iterator_base12 { }
	internal struct _Ref_count_base { }
	internal struct _Zero_then_variadic_args_t { }
	internal struct exception_ptr { }
	internal struct bh { }
	internal struct bq { }
	internal struct bu { internal struct _Bxty { } }
	internal struct bw { }
	internal struct bx { }
	internal struct ds { }
	internal struct dt { }
	internal struct du { }
	internal struct dv { }
	internal struct dx { }
	internal struct dy { }
	internal struct ef { }
	internal struct eg { }
	internal struct eh { }
	internal struct ej { }
	internal struct ek { }
	internal struct el { }
	internal struct em { }
	internal struct en { }
	internal struct eo { }
	internal struct er { }
	internal struct es { }
	internal struct et { }
	internal struct eu { }
}

namespace a
{
	internal struct dw { }
}

namespace f
{
	internal struct __clr_placement_new_t { }
}

namespace m
{
	internal struct __clr_placement_new_t { }
}

namespace msclr.interop.details
{
	internal struct bk { }
}

namespace XD.impl
{
	internal struct WaveWriterImpl { }
	internal struct FileAudioSink { }
	internal struct AudioSink { }
}

internal struct HMMIO__ { }
internal struct _MMCKINFO { }
internal struct _MMIOINFO { }
/// <summary>
/// WAVEINCAPSW and WAVEOUTCAPSW in the Windows SDK hold device names and format fields. These empty
/// stubs are one byte in size, so sizeof or pointer arithmetic on them does not match the SDK
/// layouts.
/// </summary>
internal struct tagWAVEINCAPSW { }
internal struct tagWAVEOUTCAPSW { }
internal struct HWAVEIN__ { }
internal struct HWAVEOUT__ { }
internal struct __std_exception_data { }
internal struct _s__ThrowInfo { }
internal struct _EXCEPTION_POINTERS { }
internal struct type_info { }
