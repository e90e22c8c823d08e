/* Adapter (not a stand-in for the data): the code calls HDF5 1.8 (hdf5dll.dll / hdf5_hldll.dll)
 * with 32-bit handles. This library exports the functions the code calls under those names and
 * hands each on to Debian's HDF5 (libhdf5_serial / libhdf5_serial_hl, 64-bit hid_t), converting
 * handle widths. HDF5 is loaded with dlopen (RTLD_DEEPBIND, as Mono loads this library globally)
 * and its functions looked up with dlsym, so the names exported here and HDF5's own never mix.
 * A 64-bit id is (type << 56) | serial; its 32-bit form is (type << 24) | serial, as in 1.8.
 * The 1.8 type ids the code has baked in (H5T_NATIVE_INT = 50331660, ...) map to the live
 * predefined types. Ids <= 0 (H5P_DEFAULT, H5S_ALL, H5E_DEFAULT, errors) pass unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

typedef int64_t hid_t;
typedef int herr_t;
typedef int htri_t;
typedef uint64_t hsize_t;

static void *lib;

static void *sym(const char *name)
{
    if (!lib)
        lib = dlopen("libhdf5_serial_hl.so.100", RTLD_NOW | RTLD_LOCAL | RTLD_DEEPBIND);
    if (!lib)
    {
        fprintf(stderr, "hdf5 adapter: %s\n", dlerror());
        abort();
    }
    return dlsym(lib, name);
}

/* Declares p, the real function `name` of the given type, looked up on first use. */
#define REAL(name, ret, ...) static ret (*p)(__VA_ARGS__); if (!p) p = (ret (*)(__VA_ARGS__))sym(#name)

static const int32_t baked[4] = { 50331660, 50331674, 50331675, 50331721 };
static const char *const bakedNames[4] = { "H5T_NATIVE_INT_g", "H5T_NATIVE_FLOAT_g", "H5T_NATIVE_DOUBLE_g", "H5T_C_S1_g" };

static hid_t predefined(int i)
{
    static hid_t *g[4];
    REAL(H5open, herr_t, void);
    p();
    if (!g[i])
        g[i] = (hid_t *)sym(bakedNames[i]);
    return *g[i];
}

static hid_t H(int32_t v)
{
    if (v <= 0)
        return v;
    for (int i = 0; i < 4; i++)
        if (v == baked[i])
            return predefined(i);
    return ((hid_t)(v >> 24) << 56) | (v & 0xFFFFFF);
}

static int32_t W(hid_t h)
{
    if (h <= 0)
        return (int32_t)h;
    for (int i = 0; i < 4; i++)
        if (h == predefined(i))
            return baked[i];
    hid_t serial = h & (((hid_t)1 << 56) - 1);
    if (serial > 0xFFFFFF)
        return -1;
    return (int32_t)(((h >> 56) << 24) | serial);
}

/* H5 */
int H5close(void) { REAL(H5close, herr_t, void); return p(); }
int H5MM_xfree(void *mem) { REAL(H5free_memory, herr_t, void *); return p(mem); }

/* H5A */
int H5Aclose(int a) { REAL(H5Aclose, herr_t, hid_t); return p(H(a)); }
int H5Acreate2(int loc, const char *name, int type, int space, int acpl, int aapl)
{ REAL(H5Acreate2, hid_t, hid_t, const char *, hid_t, hid_t, hid_t, hid_t); return W(p(H(loc), name, H(type), H(space), H(acpl), H(aapl))); }
int H5Adelete(int loc, const char *name) { REAL(H5Adelete, herr_t, hid_t, const char *); return p(H(loc), name); }
int H5Aexists(int loc, const char *name) { REAL(H5Aexists, htri_t, hid_t, const char *); return p(H(loc), name); }
int H5Aget_space(int a) { REAL(H5Aget_space, hid_t, hid_t); return W(p(H(a))); }
int H5Aget_storage_size(int a) { REAL(H5Aget_storage_size, hsize_t, hid_t); return (int)p(H(a)); }
int H5Aget_type(int a) { REAL(H5Aget_type, hid_t, hid_t); return W(p(H(a))); }
int H5Aopen(int loc, const char *name, int aapl) { REAL(H5Aopen, hid_t, hid_t, const char *, hid_t); return W(p(H(loc), name, H(aapl))); }
int H5Aread(int a, int type, void *buf) { REAL(H5Aread, herr_t, hid_t, hid_t, void *); return p(H(a), H(type), buf); }
int H5Awrite(int a, int type, const void *buf) { REAL(H5Awrite, herr_t, hid_t, hid_t, const void *); return p(H(a), H(type), buf); }

/* H5D */
int H5Dclose(int d) { REAL(H5Dclose, herr_t, hid_t); return p(H(d)); }
int H5Dcreate1(int loc, const char *name, int type, int space, int dcpl)
{ REAL(H5Dcreate1, hid_t, hid_t, const char *, hid_t, hid_t, hid_t); return W(p(H(loc), name, H(type), H(space), H(dcpl))); }
int H5Dget_space(int d) { REAL(H5Dget_space, hid_t, hid_t); return W(p(H(d))); }
hsize_t H5Dget_storage_size(int d) { REAL(H5Dget_storage_size, hsize_t, hid_t); return p(H(d)); }
int H5Dget_type(int d) { REAL(H5Dget_type, hid_t, hid_t); return W(p(H(d))); }
int H5Dopen1(int loc, const char *name) { REAL(H5Dopen1, hid_t, hid_t, const char *); return W(p(H(loc), name)); }
int H5Dread(int d, int mtype, int mspace, int fspace, int plist, void *buf)
{ REAL(H5Dread, herr_t, hid_t, hid_t, hid_t, hid_t, hid_t, void *); return p(H(d), H(mtype), H(mspace), H(fspace), H(plist), buf); }
int H5Dwrite(int d, int mtype, int mspace, int fspace, int plist, const void *buf)
{ REAL(H5Dwrite, herr_t, hid_t, hid_t, hid_t, hid_t, hid_t, const void *); return p(H(d), H(mtype), H(mspace), H(fspace), H(plist), buf); }

/* H5E */
int H5Eget_num(int stack) { REAL(H5Eget_num, ssize_t, hid_t); return (int)p(H(stack)); }
int H5Eset_auto2(int stack, void *func, void *data) { REAL(H5Eset_auto2, herr_t, hid_t, void *, void *); return p(H(stack), func, data); }
/* Writes the error stack as text to the named file. */
int H5EprintGALDALOR(int stack, const char *filename)
{
    REAL(H5Eprint2, herr_t, hid_t, FILE *);
    FILE *f = fopen(filename, "w");
    if (!f)
        return -1;
    herr_t r = p(H(stack), f);
    fclose(f);
    return r;
}

/* H5F */
int H5Fclose(int f) { REAL(H5Fclose, herr_t, hid_t); return p(H(f)); }
int H5Fcreate(const char *name, unsigned flags, int fcpl, int fapl)
{ REAL(H5Fcreate, hid_t, const char *, unsigned, hid_t, hid_t); return W(p(name, flags, H(fcpl), H(fapl))); }
int H5Fopen(const char *name, unsigned flags, int fapl) { REAL(H5Fopen, hid_t, const char *, unsigned, hid_t); return W(p(name, flags, H(fapl))); }

/* H5G, H5L */
int H5Gclose(int g) { REAL(H5Gclose, herr_t, hid_t); return p(H(g)); }
int H5Gcreate1(int loc, const char *name, size_t hint) { REAL(H5Gcreate1, hid_t, hid_t, const char *, size_t); return W(p(H(loc), name, hint)); }
int H5Gopen1(int loc, const char *name) { REAL(H5Gopen1, hid_t, hid_t, const char *); return W(p(H(loc), name)); }
int H5Gunlink(int loc, const char *name) { REAL(H5Gunlink, herr_t, hid_t, const char *); return p(H(loc), name); }
int H5Ldelete(int loc, const char *name, int lapl) { REAL(H5Ldelete, herr_t, hid_t, const char *, hid_t); return p(H(loc), name, H(lapl)); }
int H5Lexists(int loc, const char *name, int lapl) { REAL(H5Lexists, htri_t, hid_t, const char *, hid_t); return p(H(loc), name, H(lapl)); }

/* H5S */
int H5Sclose(int s) { REAL(H5Sclose, herr_t, hid_t); return p(H(s)); }
int H5Screate(int cls) { REAL(H5Screate, hid_t, int); return W(p(cls)); }
int H5Screate_simple(int rank, const hsize_t *dims, const hsize_t *maxdims)
{ REAL(H5Screate_simple, hid_t, int, const hsize_t *, const hsize_t *); return W(p(rank, dims, maxdims)); }
int H5Sget_simple_extent_dims(int s, hsize_t *dims, hsize_t *maxdims)
{ REAL(H5Sget_simple_extent_dims, int, hid_t, hsize_t *, hsize_t *); return p(H(s), dims, maxdims); }
/* The code lays each coordinate out as an int pair (value, 0): read as hsize_t, as 1.8 did. */
int H5Sselect_elements(int s, int op, size_t num, const hsize_t *coord)
{ REAL(H5Sselect_elements, herr_t, hid_t, int, size_t, const hsize_t *); return p(H(s), op, num, coord); }

/* H5T */
int H5Tclose(int t) { REAL(H5Tclose, herr_t, hid_t); return p(H(t)); }
int H5Tcopy(int t) { REAL(H5Tcopy, hid_t, hid_t); return W(p(H(t))); }
int H5Tcreate(short cls, size_t size) { REAL(H5Tcreate, hid_t, int, size_t); return W(p(cls, size)); }
int H5Tget_class(int t) { REAL(H5Tget_class, int, hid_t); return p(H(t)); }
int H5Tget_cset(int t) { REAL(H5Tget_cset, int, hid_t); return p(H(t)); }
int H5Tget_member_class(int t, int i) { REAL(H5Tget_member_class, int, hid_t, unsigned); return p(H(t), i); }
char *H5Tget_member_name(int t, int i) { REAL(H5Tget_member_name, char *, hid_t, unsigned); return p(H(t), i); }
size_t H5Tget_member_offset(int t, int i) { REAL(H5Tget_member_offset, size_t, hid_t, unsigned); return p(H(t), i); }
int H5Tget_member_type(int t, int i) { REAL(H5Tget_member_type, hid_t, hid_t, unsigned); return W(p(H(t), i)); }
int H5Tget_nmembers(int t) { REAL(H5Tget_nmembers, int, hid_t); return p(H(t)); }
size_t H5Tget_size(int t) { REAL(H5Tget_size, size_t, hid_t); return p(H(t)); }
int H5Tis_variable_str(int t) { REAL(H5Tis_variable_str, htri_t, hid_t); return p(H(t)); }
int H5Tinsert(int t, const char *name, size_t offset, int member)
{ REAL(H5Tinsert, herr_t, hid_t, const char *, size_t, hid_t); return p(H(t), name, offset, H(member)); }
int H5Tset_cset(int t, int cset) { REAL(H5Tset_cset, herr_t, hid_t, int); return p(H(t), cset); }
int H5Tset_size(int t, size_t size) { REAL(H5Tset_size, herr_t, hid_t, size_t); return p(H(t), size); }
int H5Tset_strpad(int t, int pad) { REAL(H5Tset_strpad, herr_t, hid_t, int); return p(H(t), pad); }

/* H5TB (high-level table library, hdf5_hldll.dll) */
int H5TBmake_table(const char *title, int loc, const char *name, hsize_t nfields, hsize_t nrecords, size_t type_size,
                   const char **field_names, const size_t *field_offsets, const int32_t *field_types, hsize_t chunk_size,
                   void *fill_data, int compress, const void *data)
{
    REAL(H5TBmake_table, herr_t, const char *, hid_t, const char *, hsize_t, hsize_t, size_t, const char **, const size_t *,
         const hid_t *, hsize_t, void *, int, const void *);
    hid_t *types = malloc(sizeof(hid_t) * (nfields + 1));
    for (hsize_t i = 0; i < nfields; i++)
        types[i] = H(field_types[i]);
    herr_t r = p(title, H(loc), name, nfields, nrecords, type_size, field_names, field_offsets, types, chunk_size, fill_data, compress, data);
    free(types);
    return r;
}
int H5TBwrite_records(int loc, const char *name, hsize_t start, hsize_t n, size_t type_size, const size_t *offsets, const size_t *sizes, const void *data)
{ REAL(H5TBwrite_records, herr_t, hid_t, const char *, hsize_t, hsize_t, size_t, const size_t *, const size_t *, const void *); return p(H(loc), name, start, n, type_size, offsets, sizes, data); }
int H5TBappend_records(int loc, const char *name, hsize_t n, size_t type_size, const size_t *offsets, const size_t *sizes, const void *data)
{ REAL(H5TBappend_records, herr_t, hid_t, const char *, hsize_t, size_t, const size_t *, const size_t *, const void *); return p(H(loc), name, n, type_size, offsets, sizes, data); }
int H5TBdelete_record(int loc, const char *name, hsize_t start, hsize_t n)
{ REAL(H5TBdelete_record, herr_t, hid_t, const char *, hsize_t, hsize_t); return p(H(loc), name, start, n); }
int H5TBget_table_info(int loc, const char *name, hsize_t *nfields, hsize_t *nrecords)
{ REAL(H5TBget_table_info, herr_t, hid_t, const char *, hsize_t *, hsize_t *); return p(H(loc), name, nfields, nrecords); }
int H5TBread_records(int loc, const char *name, hsize_t start, hsize_t n, size_t type_size, const size_t *offsets, const size_t *sizes, void *buf)
{ REAL(H5TBread_records, herr_t, hid_t, const char *, hsize_t, hsize_t, size_t, const size_t *, const size_t *, void *); return p(H(loc), name, start, n, type_size, offsets, sizes, buf); }
