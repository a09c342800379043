/* Stand-in for Windows Installer (msi.dll), the host that runs the custom actions: install
   sessions with properties, records, and the messages that actions send. A handle indexes one
   table: a session's values are name/value pairs, a record's are its fields. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

unsigned char *stubReadFile(const char *path, long *size);

static struct { int used, count; char **values; } handles[256];
static FILE *logFile;

static unsigned newHandle(int count)
{
    for (unsigned h = 1; h < 256; h++)
        if (!handles[h].used) {
            handles[h].used = 1;
            handles[h].count = count;
            handles[h].values = calloc(count + 1, sizeof(char *));
            return h;
        }
    return 0;
}

static void say(const char *line)
{
    FILE *out = logFile ? logFile : stdout;
    fprintf(out, "%s\n", line);
    fflush(out);
}

/* Copies text out as the Msi*A functions do: ERROR_MORE_DATA and the length when it doesn't fit. */
static unsigned copyOut(const char *text, char *buf, unsigned *size)
{
    unsigned length = strlen(text), room = *size;
    *size = length;
    if (room && buf)
        snprintf(buf, room, "%s", text);
    return room > length ? 0 : 234;
}

static int find(unsigned h, const char *name)
{
    for (int i = 0; i < handles[h].count; i += 2)
        if (!strcmp(handles[h].values[i], name))
            return i + 1;
    return 0;
}

unsigned MsiOpenPackageA(const char *path, unsigned *hInstall)
{
    return (*hInstall = newHandle(0)) ? 0 : 110; /* ERROR_OPEN_FAILED */
}

unsigned MsiEnableLogA(unsigned mode, const char *path, unsigned attributes)
{
    if (logFile)
        fclose(logFile);
    logFile = path ? fopen(path, "a") : NULL;
    return path && !logFile ? 110 : 0;
}

unsigned MsiGetPropertyA(unsigned h, const char *name, char *buf, unsigned *size)
{
    int i = find(h, name);
    return copyOut(i ? handles[h].values[i] : "", buf, size);
}

unsigned MsiSetPropertyA(unsigned h, const char *name, const char *value)
{
    char line[1024];
    int i = find(h, name);
    if (!i) {
        i = handles[h].count + 1;
        handles[h].count += 2;
        handles[h].values = realloc(handles[h].values, handles[h].count * sizeof(char *));
        handles[h].values[i - 1] = strdup(name);
        handles[h].values[i] = NULL;
    }
    free(handles[h].values[i]);
    handles[h].values[i] = strdup(value ? value : "");
    snprintf(line, sizeof line, "Property(S): %s = %s", name, handles[h].values[i]);
    say(line);
    return 0;
}

unsigned MsiCreateRecord(unsigned fields)
{
    return newHandle(fields + 1);
}

unsigned MsiRecordSetStringA(unsigned h, unsigned field, const char *value)
{
    if (field >= (unsigned)handles[h].count)
        return 1627; /* ERROR_FUNCTION_FAILED */
    free(handles[h].values[field]);
    handles[h].values[field] = strdup(value ? value : "");
    return 0;
}

unsigned MsiRecordSetInteger(unsigned h, unsigned field, int value)
{
    char text[16];
    snprintf(text, sizeof text, "%d", value);
    return MsiRecordSetStringA(h, field, text);
}

unsigned MsiCloseHandle(unsigned h)
{
    for (int i = 0; i < handles[h].count; i++)
        free(handles[h].values[i]);
    free(handles[h].values);
    handles[h].used = handles[h].count = 0;
    return 0;
}

/* Field 0 is the template: each [n] in it becomes field n. */
int MsiProcessMessage(unsigned hInstall, int type, unsigned h)
{
    static const char *kinds[] = { "Fatal", "Error", "Warning", "User", "Info" };
    char line[4096], **fields = handles[h].values, *end;
    const char *p = fields[0] ? fields[0] : "";
    unsigned at = snprintf(line, sizeof line, "%s: ", kinds[(type >> 24) % 5]);
    while (*p && at < sizeof line - 1) {
        long n = *p == '[' ? strtol(p + 1, &end, 10) : 0;
        if (n > 0 && n < handles[h].count && *end == ']') {
            at += snprintf(line + at, sizeof line - at, "%s", fields[n] ? fields[n] : "");
            p = end + 1;
        } else
            line[at++] = *p++;
    }
    line[at < sizeof line ? at : sizeof line - 1] = 0;
    say(line);
    return 1; /* IDOK */
}

/* Finds the file's VS_FIXEDFILEINFO by its signature; dwFileVersionMS and LS follow it. */
unsigned MsiGetFileVersionA(const char *path, char *version, unsigned *size, char *lang, unsigned *langSize)
{
    char text[48];
    long length;
    unsigned *data = (unsigned *)stubReadFile(path, &length), result = 1006; /* ERROR_FILE_INVALID */
    if (!data)
        return 2; /* ERROR_FILE_NOT_FOUND */
    for (long i = 0; (i + 4) * 4 <= length; i++)
        if (data[i] == 0xFEEF04BD) {
            snprintf(text, sizeof text, "%u.%u.%u.%u", data[i + 2] >> 16, data[i + 2] & 0xFFFF, data[i + 3] >> 16, data[i + 3] & 0xFFFF);
            result = copyOut(text, version, size);
            break;
        }
    free(data);
    return result;
}
