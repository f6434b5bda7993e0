/* Stand-in for the device's coredll.dll: the shell's file icons and the storage's free space. */
#include <stdint.h>
#include <string.h>
#include <stdlib.h>
#include <sys/statvfs.h>

/* libgdiplus, which System.Drawing runs on under Mono: an image handle is what Icon.FromHandle takes. */
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);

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
