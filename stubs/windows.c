/* Stand-in for the Windows API that the DLL calls (kernel32.dll, shell32.dll). This machine is no
   Windows: the OS version and the system folder come from the settings WINDOWS_VERSION ("5.1" or
   "5.1.2600") and WINDOWS_SYSTEM_FOLDER, and fail where those are unset. LoadLibraryA reads a PE file
   and records it as the module whose resources are searched; a resource handle points at the
   resource's IMAGE_RESOURCE_DATA_ENTRY in that file. Strings use a single-byte code page. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

unsigned char *stubModule;

/* A whole file, its path's backslashes read as slashes; NULL when it can't be read. */
unsigned char *stubReadFile(const char *path, long *size)
{
    char file[4096], *c;
    snprintf(file, sizeof file, "%s", path);
    for (c = file; *c; c++)
        if (*c == '\\')
            *c = '/';
    FILE *f = fopen(file, "rb");
    unsigned char *data = NULL;
    if (f && !fseek(f, 0, SEEK_END) && (*size = ftell(f)) >= 0 && (data = malloc(*size + 1))) {
        rewind(f);
        if (fread(data, 1, *size, f) != (size_t)*size) {
            free(data);
            data = NULL;
        }
    }
    if (f)
        fclose(f);
    return data;
}

unsigned char *LoadLibraryA(const char *path)
{
    long size;
    unsigned char *image = stubReadFile(path, &size);
    return image && size > 0x40 && image[0] == 'M' && image[1] == 'Z' ? stubModule = image : NULL;
}

#define U16(p) (*(unsigned short *)(p))
#define U32(p) (*(unsigned *)(p))

/* The file isn't mapped, so an RVA is turned into a file offset through the section table. */
static unsigned char *fromRva(unsigned char *image, unsigned rva)
{
    unsigned char *pe = image + U32(image + 0x3C), *section = pe + 24 + U16(pe + 20);
    for (int i = 0; i < U16(pe + 6); i++, section += 40)
        if (rva >= U32(section + 12) && rva < U32(section + 12) + U32(section + 16))
            return image + rva - U32(section + 12) + U32(section + 20);
    return NULL;
}

/* The entry of a resource directory with the given id, or with id 0 the first one. */
static unsigned findEntry(unsigned char *root, unsigned offset, unsigned id)
{
    unsigned char *dir = root + (offset & 0x7FFFFFFF), *entry = dir + 16;
    for (int i = 0; i < U16(dir + 12) + U16(dir + 14); i++, entry += 8)
        if (!id || U32(entry) == id)
            return U32(entry + 4);
    return 0;
}

void *FindResourceA(unsigned char *module, const char *name, const char *type)
{
    unsigned char *pe = module + U32(module + 0x3C), *root;
    unsigned directory = U32(pe + 24 + 96 + 16); /* PE32: the resource entry of the data directory */
    if (!directory || !(root = fromRva(module, directory)))
        return NULL;
    unsigned offset = findEntry(root, 0x80000000, (unsigned)(size_t)type);
    offset = offset >> 31 ? findEntry(root, offset, (unsigned)(size_t)name) : 0;
    offset = offset >> 31 ? findEntry(root, offset, 0) : 0;
    return offset ? root + offset : NULL;
}

void *LoadResource(unsigned char *module, unsigned char *resource)
{
    return fromRva(module, U32(resource));
}

void *LockResource(void *data)
{
    return data;
}

unsigned SizeofResource(unsigned char *module, unsigned char *resource)
{
    return U32(resource + 4);
}

int WideCharToMultiByte(unsigned codePage, unsigned flags, const unsigned short *wide, int length,
                        char *out, int size, const char *defaultChar, int *usedDefault)
{
    if (size && size < length)
        return 0;
    for (int i = 0; size && i < length; i++)
        out[i] = wide[i] < 256 ? wide[i] : '?';
    return length;
}

int InterlockedIncrement(int *value)
{
    return __sync_add_and_fetch(value, 1);
}

int InterlockedDecrement(int *value)
{
    return __sync_sub_and_fetch(value, 1);
}

int GetVersionExA(unsigned *info)
{
    const char *version = getenv("WINDOWS_VERSION");
    if (!version)
        return 0;
    info[3] = 0;
    info[4] = 2; /* VER_PLATFORM_WIN32_NT */
    return sscanf(version, "%u.%u.%u", &info[1], &info[2], &info[3]) >= 2;
}

int SHGetFolderPathA(void *hwnd, int folder, void *token, unsigned flags, char *path)
{
    const char *system = getenv("WINDOWS_SYSTEM_FOLDER");
    if ((folder & 0xFF) != 0x25 || !system || strlen(system) >= 260)
        return 0x80004005; /* E_FAIL */
    strcpy(path, system);
    return 0;
}
