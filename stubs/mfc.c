/* Stand-in for the MFC and ATL runtime that the DLL links: the string manager behind CStringA (a
   vtable of Allocate, Free, Reallocate, GetNilString, Clone over blocks with ATL's 16-byte
   CStringData header), the string resource lookup, and the Afx exceptions. A C++ exception can't
   cross into Mono, so an exception is written to stderr and ends the process. */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

typedef struct StringManager { void **vtable; } StringManager;
typedef struct StringData { StringManager *manager; int length, allocLength, refs; } StringData;

extern unsigned char *stubModule;
void *FindResourceA(unsigned char *module, const char *name, const char *type);
int InterlockedIncrement(int *value);

static StringManager manager;
/* The nil string starts with two references, so releasing it never frees it. */
static struct { StringData header; char nul[2]; } nil = { { &manager, 0, 0, 2 } };

static StringData *Allocate(StringManager *self, int chars, int charSize)
{
    StringData *data = malloc(sizeof(StringData) + (chars + 1) * charSize);
    if (data)
        *data = (StringData){ self, 0, chars, 1 };
    return data;
}

static void Free(StringManager *self, StringData *data)
{
    if (data != &nil.header)
        free(data);
}

static StringData *Reallocate(StringManager *self, StringData *data, int chars, int charSize)
{
    data = realloc(data, sizeof(StringData) + (chars + 1) * charSize);
    if (data)
        data->allocLength = chars;
    return data;
}

static StringData *GetNilString(StringManager *self)
{
    InterlockedIncrement(&nil.header.refs);
    return &nil.header;
}

static StringManager *Clone(StringManager *self)
{
    return self;
}

static void *vtable[] = { Allocate, Free, Reallocate, GetNilString, Clone };
static StringManager manager = { vtable };

StringManager *AfxGetStringManager(void)
{
    return &manager;
}

/* The module that LoadLibraryA recorded, when it holds the block of the string table with nID. */
void *AfxFindStringResourceHandle(unsigned nID)
{
    return stubModule && FindResourceA(stubModule, (const char *)(size_t)((nID >> 4) + 1), (const char *)6) ? stubModule : NULL;
}

static void fail(const char *what, int hr)
{
    fprintf(stderr, "%s (0x%08X)\n", what, hr);
    fflush(stdout);
    _exit(3);
}

void AfxThrowMemoryException(void)
{
    fail("CMemoryException", 0x8007000E);
}

void AfxThrowOleException(int hr)
{
    fail("COleException", hr);
}

void AfxThrowInvalidArgException(void)
{
    fail("CInvalidArgException", 0x80070057);
}

/* msvcrt's _mbsinc for a single-byte code page. */
unsigned char *_mbsinc(unsigned char *p)
{
    return p + 1;
}
