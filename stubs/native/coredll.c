/* Stand-in for the device's coredll.dll: the shell's file icons, the storage's free space, hot
   keys and the registry. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <stdlib.h>
#include <sys/stat.h>
#include <sys/statvfs.h>

/* libgdiplus, which System.Drawing runs on under Mono: an image handle is what Icon.FromHandle takes. */
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
extern int GdipDisposeImage(void *image);

typedef struct {
	void *hIcon;
	intptr_t iIcon;
	uint32_t dwAttributes;
	char szDisplayName[260];
	char szTypeName[80];
} SHFILEINFO;

/* Every file gets the same blank 16x16 icon: the device's icons are not here. */
void *SHGetFileInfo(const char *path, uint32_t attributes, SHFILEINFO *info, uint32_t size, uint32_t flags)
{
	void *bitmap = NULL;
	if (GdipCreateBitmapFromScan0(16, 16, 0, 0x26200A, NULL, &bitmap) != 0) return NULL;
	info->hIcon = bitmap;
	return bitmap;
}

/* The icon that SHGetFileInfo gave, which its caller destroys. */
int DestroyIcon(void *icon)
{
	return GdipDisposeImage(icon) == 0;
}

/* Answers for the file system that holds the folder, as statvfs sees it. */
int GetDiskFreeSpaceEx(const char *dir, uint64_t *freeToCaller, uint64_t *total, uint64_t *totalFree)
{
	struct statvfs st;
	char *path = strdup(dir), *p;
	int ok;
	for (p = path; *p; p++) if (*p == '\\') *p = '/';
	ok = statvfs(path, &st) == 0;
	free(path);
	if (!ok) return 0;
	*freeToCaller = (uint64_t)st.f_bavail * st.f_frsize;
	*total = (uint64_t)st.f_blocks * st.f_frsize;
	*totalFree = (uint64_t)st.f_bfree * st.f_frsize;
	return 1;
}

/* The hot keys registered, as RegisterHotKey keeps them: a key (modifiers and virtual key) belongs
   to one window and id at a time. The device's buttons then send WM_HOTKEY to that window. */
typedef struct { void *hwnd; int id; unsigned mods, vk; } HotKey;
static HotKey hotkeys[64];
static int hotkeyCount;

int RegisterHotKey(void *hwnd, int id, unsigned mods, unsigned vk)
{
	int i;
	for (i = 0; i < hotkeyCount; i++)
		if (hotkeys[i].mods == mods && hotkeys[i].vk == vk) return 0;
	if (hotkeyCount == 64) return 0;
	hotkeys[hotkeyCount].hwnd = hwnd;
	hotkeys[hotkeyCount].id = id;
	hotkeys[hotkeyCount].mods = mods;
	hotkeys[hotkeyCount++].vk = vk;
	return 1;
}

int UnregisterHotKey(void *hwnd, int id)
{
	int i;
	for (i = 0; i < hotkeyCount; i++)
		if (hotkeys[i].hwnd == hwnd && hotkeys[i].id == id)
		{
			hotkeys[i] = hotkeys[--hotkeyCount];
			return 1;
		}
	return 0;
}

/* The registry is the one Mono's Microsoft.Win32.Registry reads: a folder per key under
   $MONO_REGISTRY_PATH/LocalMachine (lower-case names), its values in values.xml. */
#define HKEY_LOCAL_MACHINE ((uintptr_t)0x80000002u)
enum { REG_SZ = 1, REG_BINARY = 3, REG_DWORD = 4 };

/* The keys open now, which are the only handles the registry functions take. */
typedef struct Key { struct Key *next; char path[4096]; } Key;
static Key *openKeys;

/* The link in that list which points at key, or the list's NULL end when key is not open. */
static Key **openLink(Key *key)
{
	Key **k;
	for (k = &openKeys; *k && *k != key; k = &(*k)->next);
	return k;
}

int RegOpenKeyEx(uintptr_t hkey, const char *subKey, uint32_t options, uint32_t access, Key **result)
{
	const char *store = getenv("MONO_REGISTRY_PATH");
	struct stat st;
	Key *key;
	char *p;
	if (hkey != HKEY_LOCAL_MACHINE) return 6; /* ERROR_INVALID_HANDLE */
	key = calloc(1, sizeof *key);
	if (store) snprintf(key->path, sizeof key->path, "%s/LocalMachine/%s", store, subKey);
	else snprintf(key->path, sizeof key->path, "%s/.mono/registry/LocalMachine/%s", getenv("HOME"), subKey);
	for (p = key->path + strlen(key->path) - strlen(subKey); *p; p++)
		*p = (*p == '\\') ? '/' : tolower((unsigned char)*p);
	if (stat(key->path, &st) != 0 || !S_ISDIR(st.st_mode))
	{
		free(key);
		return 2; /* ERROR_FILE_NOT_FOUND */
	}
	key->next = openKeys;
	openKeys = key;
	*result = key;
	return 0;
}

/* Writes s into out with XML's special characters escaped. */
static void escape(char *out, size_t size, const char *s)
{
	size_t n = 0;
	for (; *s && n + 7 < size; s++)
		switch (*s)
		{
		case '&': n += sprintf(out + n, "&amp;"); break;
		case '<': n += sprintf(out + n, "&lt;"); break;
		case '>': n += sprintf(out + n, "&gt;"); break;
		case '"': n += sprintf(out + n, "&quot;"); break;
		default: out[n++] = *s;
		}
	out[n] = 0;
}

/* The value's element as Mono writes it: a REG_DWORD of four bytes as "int", a REG_SZ (UTF-16) as
   "string", any other data as "bytearray" (base64). */
static void writeValue(FILE *f, const char *name, uint32_t type, const unsigned char *data, uint32_t size)
{
	static const char b64[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
	size_t cap = (size > strlen(name) ? size : strlen(name)) * 18 + 8;
	char *text = calloc(cap, 1), *out = calloc(cap, 1), *t = text;
	uint32_t i;
	escape(out, cap, name);
	fprintf(f, "<value name=\"%s\"\n", out);
	if (type == REG_DWORD && size == 4)
		fprintf(f, "type=\"int\">%d</value>\n", (int32_t)(data[0] | data[1] << 8 | data[2] << 16 | (uint32_t)data[3] << 24));
	else if (type == REG_SZ)
	{
		for (i = 0; i + 1 < size; i += 2)
		{
			unsigned c = data[i] | data[i + 1] << 8;
			if (c == 0) break;
			if (c < 0x80) *t++ = c;
			else if (c < 0x800) { *t++ = 0xC0 | c >> 6; *t++ = 0x80 | (c & 0x3F); }
			else { *t++ = 0xE0 | c >> 12; *t++ = 0x80 | (c >> 6 & 0x3F); *t++ = 0x80 | (c & 0x3F); }
		}
		escape(out, cap, text);
		fprintf(f, "type=\"string\">%s</value>\n", out);
	}
	else
	{
		for (i = 0; i < size; i += 3)
		{
			uint32_t n = data[i] << 16 | (i + 1 < size ? data[i + 1] << 8 : 0) | (i + 2 < size ? data[i + 2] : 0);
			*t++ = b64[n >> 18 & 63];
			*t++ = b64[n >> 12 & 63];
			*t++ = i + 1 < size ? b64[n >> 6 & 63] : '=';
			*t++ = i + 2 < size ? b64[n & 63] : '=';
		}
		fprintf(f, "type=\"bytearray\">%s</value>\n", text);
	}
	free(text);
	free(out);
}

/* Rewrites values.xml with the value set: every other value element is kept as it was. */
int RegSetValueEx(Key *key, const char *name, uint32_t reserved, uint32_t type, const unsigned char *data, uint32_t size)
{
	char file[4200], tmp[4300], match[8200], *old = NULL, *p, *end;
	long length = 0;
	FILE *f;
	if (*openLink(key) == NULL) return 6; /* ERROR_INVALID_HANDLE */
	snprintf(file, sizeof file, "%s/values.xml", key->path);
	snprintf(tmp, sizeof tmp, "%s/values.xml.new", key->path);
	escape(match + 6, sizeof match - 8, name);
	memcpy(match, "name=\"", 6);
	strcat(match, "\"");
	if ((f = fopen(file, "rb")) != NULL)
	{
		fseek(f, 0, SEEK_END);
		length = ftell(f);
		rewind(f);
		old = calloc(length + 1, 1);
		if (fread(old, 1, length, f) != (size_t)length) old[0] = 0;
		fclose(f);
	}
	if ((f = fopen(tmp, "wb")) == NULL) { free(old); return 5; /* ERROR_ACCESS_DENIED */ }
	fputs("<values>\n", f);
	for (p = old ? strstr(old, "<value ") : NULL; p; p = strstr(end, "<value "))
	{
		char *gt = strchr(p, '>');
		if (gt == NULL) break;
		end = (gt[-1] == '/') ? gt + 1 : strstr(gt, "</value>");
		if (end == NULL) break;
		if (end[0] == '<') end += 8;
		if (strncmp(p + 7, match, strlen(match)) == 0) continue;
		fwrite(p, 1, end - p, f);
		fputc('\n', f);
	}
	writeValue(f, name, type, data, size);
	fputs("</values>\n", f);
	fclose(f);
	free(old);
	return rename(tmp, file) == 0 ? 0 : 5;
}

int RegCloseKey(Key *key)
{
	Key **k = openLink(key);
	if (*k == NULL) return 6; /* ERROR_INVALID_HANDLE */
	*k = key->next;
	free(key);
	return 0;
}
