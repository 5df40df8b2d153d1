/*
 * Declares native entry points over the gx handle, variant, image and transform types, plus a few
 * managed helpers that copy raw native buffers into managed arrays. Each extern has no managed
 * body and returns its native result unchanged, so checking that result is up to the caller. The
 * helpers take a pointer with a count or a terminator and copy the data out: GX_MAKESTRINGARRAY
 * splits one newline-separated UTF-16 string, GX_PUTGSTRINGARRAY copies an array of UTF-16 string
 * pointers, and GX_PUTDATA and GX_PUTINTARRAY copy byte and int blocks. Several externs take
 * addresses of pointer and count pairs with the same shapes these helpers accept. No state is
 * shared, since every member is static.
 */
using System;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;


/// <summary>
/// All members are static, so nothing here depends on an instance, and every pointer-taking member
/// needs an unsafe context at the call site.
/// </summary>
internal class Module
{
    /// <summary>
    /// Every extern below carries the same attributes. MethodImplOptions.Unmanaged marks the body
    /// as unmanaged code, and PreserveSig keeps the declared signature, so the native return value
    /// comes back as is instead of being turned into an exception. SuppressUnmanagedCodeSecurity
    /// drops the unmanaged-code permission demand on each call where code access security is
    /// enforced. GX_PUTGSTRINGARRAY reads wcslen's result as a count of 16-bit characters, not
    /// bytes, and passes it straight to Marshal.PtrToStringUni.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint wcslen(ushort* p);

    /// <summary>
    /// GX_PUTGSTRINGARRAY passes its whole string-pointer array here, cast through byte*, but only
    /// when its free flag is true.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ag(void* p);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ah(void** p, int num);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ai(gx._gxHANDLE hand);

    /// <summary>
    /// Unlike ai, which takes a handle by value, aj takes the address of a _gxHANDLE, so the callee
    /// can write a handle into the caller's variable.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int aj(gx._gxHANDLE* hand);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ak();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int al();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int am(gx.GX_VARIANT* variant);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int an(gx.GX_VARIANT* variant);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ao(gx.GX_VARIANT** array, gx.GX_VARIANT* variant);

    /// <summary>
    /// width and height are int pointers, so those values come back through ints the caller owns,
    /// while the int return value stays separate from them.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ap(gx._gxHANDLE hand, gx.GX_VARIANT* variant, int* width, int* height);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int aq();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ar();

    /// <summary>
    /// This overload and the one that starts with a _gxHANDLE share the name at. C# picks between
    /// them by the type of the first argument: a _gxIMAGE** here, a handle there.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int at(gx._gxIMAGE** image, gx.GX_VARIANT* variant);

    /// <summary>
    /// Returns a _gxHANDLE by value rather than an int result, so no separate status value comes
    /// back from this call.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern gx._gxHANDLE au(int type);

    /// <summary>
    /// Handle-first overload of at. The image pointer is written through result, and the variant
    /// goes last, not first as in the other overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int at(gx._gxHANDLE image, gx._gxIMAGE** result, gx.GX_VARIANT* variant);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int av(gx._gxHANDLE otype, gx.GX_VARIANT* variant, int width, int height, gx.GX_VARIANT** atype);

    /// <summary>
    /// x and y are pointers, while iw, ih and pw are passed by value. The data pointer comes with
    /// its own int length.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int aw(gx.GX_VARIANT* variant, int iw, int ih, int pw, int* x, int* y, void* data, int len);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ax(gx.GX_VARIANT** retvar);

    /// <summary>
    /// Here iw, width and height are pointers, while pw and len go by value.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ay(gx.GX_VARIANT* variant, int* iw, int pw, int* width, int* height, void* data, int len);

    /// <summary>
    /// Overload of az with int* width and height. The one further down takes plain ints x, y and w
    /// in those places, so passing addresses or values selects a different native entry.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int az(gx.GX_VARIANT* variant, int type, int* width, int* height, gx.GX_VARIANT** variant2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ba(gx._gxHANDLE image, gx.GX_VARIANT* variant, int x, int y, gx.GX_VARIANT** variant2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p);

    /// <summary>
    /// The @ prefix lets the C# keyword new serve as a method name. It takes a uint byte size and
    /// returns an untyped pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint size);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int bb(int key);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int bc(int key);

    /// <summary>
    /// pExpr is a 16-bit character pointer and pNs an 8-bit one. A managed string passed here must
    /// be pinned with fixed, and the 8-bit one must first be converted to a byte encoding, since
    /// .NET strings are UTF-16.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int be(int type, int vcorrect, ushort* pExpr, sbyte* pNs);

    /// <summary>
    /// Six int pointers, so every geometry value comes back through caller-owned ints.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bf(gx.GX_VARIANT* image, int* x, int* y, int* w, int* h, int* depth);

    /// <summary>
    /// result is an untyped buffer, while len and bits are pointers.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bg(gx._gxHANDLE hand, gx.GX_VARIANT* variant, int type, int flags, void* result, int* len, int* bits);

    /// <summary>
    /// Takes two 16-bit character pointers and a uint count of characters, and returns a ushort*
    /// rather than a status code.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* wcsncpy(ushort* p1, ushort* p2, uint size);

    /// <summary>
    /// result is a 16-bit character buffer that the caller supplies, and len is passed by value
    /// with it.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bh(gx._gxHANDLE hand, gx.GX_VARIANT* variant, ushort* result, int len);

    /// <summary>
    /// Mixes a 16-bit name pointer and an 8-bit ns pointer in the same way as be, so both need
    /// pinning and the second needs a byte encoding.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bi(int key, ushort* name, sbyte* ns);

    /// <summary>
    /// Second overload of az. Plain ints x, y and w sit where the other one has int* width and
    /// height.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int az(gx.GX_VARIANT* variant, int x, int y, int w, gx.GX_VARIANT** result);

    /// <summary>
    /// bj has two overloads, with and without a leading handle. The transform pointer is written
    /// through the _gxTRAFO** in both.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bj(gx._gxTRAFO** trafo, gx.GX_VARIANT* variant);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bj(gx._gxHANDLE hand, gx._gxTRAFO** trafo, gx.GX_VARIANT* variant);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bk(gx.GX_VARIANT* variant, int dx, int dy, int w, int h, void* param);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bl(gx._gxHANDLE* varinfo, ushort* name, ushort* grid);

    /// <summary>
    /// names is the address of an array of 16-bit string pointers, and count is an int pointer.
    /// This pair has the shape that GX_PUTGSTRINGARRAY accepts as array and nitems.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bm(gx._gxHANDLE list, ushort*** names, int* count);

    /// <summary>
    /// bn is overloaded on its second parameter: a 16-bit string pointer here, a plain int in the
    /// next declaration.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bn(gx._gxHANDLE list, ushort* name, int type);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int bn(gx._gxHANDLE list, int p2, int p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int bo(gx._gxHANDLE list, int p2, int p3);

    /// <summary>
    /// Like bm, but the names are 8-bit (sbyte) strings, which GX_PUTGSTRINGARRAY cannot read,
    /// since it only takes ushort**.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bp(gx._gxHANDLE list, sbyte*** names, int* count);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bq(gx._gxHANDLE list, sbyte* name, int type);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int br(gx._gxHANDLE list);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int bs(gx._gxHANDLE list, int p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int bt(gx._gxHANDLE list, int p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bu(gx._gxHANDLE list, int* types, int p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bv(gx._gxHANDLE list, int* types);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bw(gx._gxHANDLE list, int* types, int p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bx(gx._gxHANDLE list, int* p2, int p3, int p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bz(gx._gxHANDLE list, int* typeinfo);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ca(gx._gxHANDLE hand, int p2, int p3);

    /// <summary>
    /// Takes the same untyped pointer shape that malloc returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* p);

    /// <summary>
    /// Takes a uint byte count, so a negative int size has to be checked before it is cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint size);

    /// <summary>
    /// The uint* array comes with a uint count num, not an int.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cb(gx._gxHANDLE hand, int partition, int p3, int p4, int p5, uint* array, uint num);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cc(gx._gxHANDLE hand, int* p2, int* p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cd(gx._gxHANDLE hand, int p2, int* p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ce(gx._gxHANDLE hand);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int cf(gx._gxHANDLE hand);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cg(gx._gxHANDLE hand, int* p2, int* p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ch(gx._gxHANDLE p1, int p2, int p3, void** p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ci(gx._gxHANDLE p1, int p2, int p3, void* p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cj(gx._gxHANDLE hand, gx.GX_VARIANT** variant);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ck(gx._gxHANDLE hand, int p2, gx.GX_VARIANT** variant);

    /// <summary>
    /// Same names-and-count shape as bm, usable with GX_PUTGSTRINGARRAY.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cl(gx._gxHANDLE hand, ushort*** p2, int* p3);

    /// <summary>
    /// The stream buffer comes with a uint byte size.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cm(gx._gxHANDLE hand, void* stream, uint size);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int cn(gx._gxHANDLE hand);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int co(gx._gxHANDLE hand, int type, uint* p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int cp(gx._gxHANDLE hand);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cq(gx._gxHANDLE hand, int* p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cr(gx._gxHANDLE p1, int p2, int* p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int cs(gx._gxHANDLE p1, int p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ct(gx._gxHANDLE p1, int p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cu(gx._gxHANDLE p1, int p2, int p3, int p4, gx.GX_VARIANT** p5);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cv(gx._gxHANDLE p1, int p2, int p3, gx.GX_VARIANT** p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cw(gx._gxHANDLE p1, int p2, int p3, int p4, ushort* p5, int p6);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cx(gx._gxHANDLE p1, ushort* p2, gx.GX_VARIANT* p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int cy(gx._gxHANDLE p1, void** p2, int* p3, gx.GX_VARIANT* p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int cz(gx._gxHANDLE p1, int p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int da(gx._gxHANDLE p1, int p2, int p3, int p4, gx.GX_VARIANT** p5, gx.GX_VARIANT* p6);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int db(gx._gxHANDLE p1, int p2, int p3, int p4, gx.GX_VARIANT** p5);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dc(gx._gxHANDLE p1, int p2, int p3, int p4, int p5, int p6, gx.GX_VARIANT** p7);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dd(gx._gxHANDLE p1, int p2, int p3, int p4, gx.GX_VARIANT** p5);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int de(gx._gxHANDLE p1, int p2, gx.GX_VARIANT** p3);

    /// <summary>
    /// Takes a 16-bit string pointer and returns a ushort*.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* _wcsdup(ushort* p1);

    /// <summary>
    /// p2 is an array of 16-bit string pointers passed in, and p3 is an int passed by value with
    /// it.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int df(gx._gxHANDLE p1, ushort** p2, int p3, gx.GX_VARIANT** p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dg(gx._gxHANDLE p1, ushort** p2, int p3, gx.GX_VARIANT** p4);

    /// <summary>
    /// Another ushort*** and int* pair with the GX_PUTGSTRINGARRAY shape.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dh(gx._gxHANDLE p1, ushort*** p2, int* p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int di(gx._gxHANDLE p1, ushort* p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dj(gx._gxHANDLE p1, ushort* p2);

    /// <summary>
    /// p4 and p5 form a void** and int* pair, the shape whose two results can be handed to
    /// GX_PUTDATA as ptr and len.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dk(gx._gxHANDLE p1, ushort* p2, int p3, void** p4, int* p5);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dl(gx._gxHANDLE p1, ushort* p2, int p3, int* p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dm(gx._gxHANDLE p1, int p2, int* p3);

    /// <summary>
    /// Same void** and int* pair as dk, matching GX_PUTDATA.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dn(gx._gxHANDLE p1, int p2, void** p3, int* p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int dp(gx._gxHANDLE hand);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dq(gx._gxHANDLE p1, ushort* p2, int p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dr(gx._gxHANDLE p1, void* p2, int p3, gx.GX_VARIANT** p4);

    /// <summary>
    /// p3 and p4 form an int** and int* pair, the shape that GX_PUTINTARRAY takes as ptr and len.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ds(gx._gxHANDLE p1, ushort* p2, int** p3, int* p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dt(gx._gxHANDLE p1, ushort* p2, int p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int du(gx._gxHANDLE p1, ushort* p2, ushort** p3, int p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dv(gx._gxHANDLE p1, ushort* p2, ushort** p3, int p4, int p5);

    /// <summary>
    /// Two buffers, each followed by its own uint size.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dw(gx._gxHANDLE p1, void* p2, uint p3, void* p4, uint p5);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dx(gx._gxHANDLE p1, ushort* p2, int* p3, int p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dy(gx._gxHANDLE p1, ushort* p2, int p3, ushort** p4, int p5, int p6);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dz(gx._gxHANDLE p1, ushort* p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ea(gx._gxHANDLE p1, ushort* p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int eb(gx._gxHANDLE p1, ushort* p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ec(gx._gxHANDLE p1, ushort* p2);

    /// <summary>
    /// Another void** and int* pair in the GX_PUTDATA shape.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ed(gx._gxHANDLE p1, ushort* p2, void** p3, int* p4);

    /// <summary>
    /// p3 is a buffer passed in, with its int length p4.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ee(gx._gxHANDLE p1, ushort* p2, void* p3, int p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ef(gx._gxHANDLE p1, ushort* p2, ushort* p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int eg(gx._gxHANDLE p1, ushort* p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int eh(gx._gxHANDLE p1, int p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ei(gx._gxHANDLE p1, ushort* p2, gx.GX_VARIANT** p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ej(gx._gxHANDLE p1, ushort* p2, int p3, gx.GX_VARIANT** p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ek(gx._gxHANDLE p1, int p2, int p3, gx.GX_VARIANT** p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int el(gx._gxHANDLE p1, int p2, int p3, int p4, ushort* p5, gx.GX_VARIANT** p6);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int em(gx._gxHANDLE p1, ushort* p2, gx.GX_VARIANT** p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int en(gx._gxHANDLE p1, gx.GX_VARIANT** p2);

    /// <summary>
    /// Splits a null-terminated UTF-16 string into one managed string per line. The first pass
    /// counts lines so the array can be sized. The second pass walks the same memory again and
    /// copies each line. For "ab\r\ncd" the result is two elements, "ab" and "cd".
    /// </summary>
    public static unsafe Array GX_MAKESTRINGARRAY(ushort* str)
    {
        ushort* name;
        int i;
        uint len;
        Array array = null;
        name = str;
        i = 0;
        // An empty input skips the count and yields a zero-length array. It also keeps the name -
        // 1 read below from stepping before the start of the buffer.
        if (*(name) != 0)
        {
            while (*(name) != 0)
            {
                if (*(name) == '\n')
                    ++i;
                ++name;
            }
            // A last line with no trailing newline still counts. "ab\ncd" has one '\n' and ends in
            // 'd', so i becomes 2, while "ab\n" stays at 1. Two bare newlines, "\n\n", give 2
            // empty strings.
            if (*((name - 1)) != '\n') ++i;
        }
        // The second loop stops on the element count from the first pass, not on the terminator,
        // so the two passes have to agree on what ends a line.
        array = Array.CreateInstance(typeof(System.String), i);

        // str is reused as the start-of-line cursor and name as the scan cursor, so the caller's
        // original pointer is no longer held after this point.
        for (i = 0, name = str; i < array.Length;)
        {
            // A line's text ends at '\0', '\r' or '\n', but the first pass counted only '\n'. With
            // "a\rb", the count is 1, the single element is "a", and the loop then stops.
            while (*(name) != 0 && *(name) != '\r' && *(name) != '\n')
                ++name;

            // The pointer difference is in bytes, and dividing by 2 turns it into UTF-16
            // characters. A line whose end is 6 bytes past its start has length 3.
            len = (uint)(((byte*)name - (byte*)str) / 2);

            // Lines longer than 1023 characters are cut to 1023. The characters past that limit
            // are dropped, because name already sits at the line end and the next element starts
            // after it.
            if (len > 1023)
                len = 1023;

            IntPtr ptr = new IntPtr(str);
            array.SetValue(Marshal.PtrToStringUni(ptr, (int)len), i);

            // '\r' is checked before '\n', so "\r\n" is consumed as one break. With "\n\r", only
            // the '\n' is consumed, and the next line starts at the '\r' and comes out empty.
            if (*(name) == '\r')
                ++name;

            if (*(name) == '\n')
                ++name;
            str = name;
            ++i;
        }

        return array;
    }

    /// <summary>
    /// Copies nitems 16-bit string pointers into a managed array of the same length. A null entry
    /// becomes String.Empty, and nitems of 0 gives an empty array.
    /// </summary>
    public static unsafe String[] GX_PUTGSTRINGARRAY(ushort** array, int nitems, [MarshalAs(UnmanagedType.U1)] bool free)
    {
        int i;
        String[] strarray = null;
        strarray = new String[nitems];
        for (i = 0; i < nitems; ++i)
        {
            // wcslen is called only on non-null entries, and a null entry gets length 0.
            uint v1 = (*(array + i) != null) ? wcslen(*(array + i)) : 0;
            IntPtr ptr = new IntPtr(*(array + i));
            uint len = v1;
            // Each string is copied into managed memory here, before the native array is handed to
            // ag below, so the managed copies do not point into native memory.
            strarray[i] = (ptr != IntPtr.Zero) ? Marshal.PtrToStringUni(ptr, (int)len) : String.Empty;
        }
        // Only the outer pointer array goes to ag. The individual string pointers are not passed
        // anywhere by this method.
        if (free && array != null) ag((byte*)array);
        return strarray;
    }


    /// <summary>
    /// Copies len bytes from native memory. A null pointer or a len of zero or less gives null, not
    /// an empty array, so callers must handle a null result.
    /// </summary>
    public static unsafe byte[] GX_PUTDATA(void* ptr, int len)
    {
        Byte[] byteArray = null;
        byteArray = null;
        if (ptr != null && len > 0)
        {
            byteArray = new byte[len];
            byteArray.Initialize();
            IntPtr mPtr = new IntPtr(ptr);
            Marshal.Copy(mPtr, byteArray, 0, len);
        }
        return byteArray;
    }

    /// <summary>
    /// Always returns null. This is the same result GX_PUTDATA gives when there is no data to copy.
    /// </summary>
    public static byte[] GX_PUTDATA_NONE_FUNC()
    {
        Byte[] p = null;

        p = null;

        return p;
    }

    /// <summary>
    /// len counts ints, not bytes, so Marshal.Copy reads 4 * len bytes. With len 3 it reads 12
    /// bytes. A null pointer or a len of zero or less returns null.
    /// </summary>
    public static unsafe int[] GX_PUTINTARRAY(int* ptr, int len)
    {
        Int32[] intArray = null;
        intArray = null;

        if (ptr != null && len > 0)
        {
            intArray = new int[len];
            intArray.Initialize();
            var p = new IntPtr(ptr);
            Marshal.Copy(p, intArray, 0, len);
        }

        return intArray;
    }
}//end internals
