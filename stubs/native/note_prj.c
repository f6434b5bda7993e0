/* Stand-in for the device's note_prj.dll: finds the memory cards. A card is a folder of the
   device root (the working folder) that is a mount point or a symbolic link to a folder. */
#include <dirent.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef struct {
	int dwFileAttributes;
	int ftCreationTime[2], ftLastAccessTime[2], ftLastWriteTime[2];
	int nFileSizeHigh, nFileSizeLow, dwOID;
	char cFileName[32];
} WIN32_FIND_DATA;

typedef struct { struct dirent **names; int count, next; } Search;

static int is_card(const struct dirent *e)
{
	struct stat link, target, root;
	if (e->d_name[0] == '.') return 0;
	if (lstat(e->d_name, &link) != 0 || stat(e->d_name, &target) != 0 || stat(".", &root) != 0) return 0;
	if (!S_ISDIR(target.st_mode)) return 0;
	return S_ISLNK(link.st_mode) || target.st_dev != root.st_dev;
}

int FindNextFlashCard(Search *s, WIN32_FIND_DATA *wfd)
{
	memset(wfd, 0, sizeof *wfd);
	if (s == NULL || s->next >= s->count) return 0;
	strncpy(wfd->cFileName, s->names[s->next++]->d_name, sizeof wfd->cFileName - 1);
	return 1;
}

Search *FindFirstFlashCard(WIN32_FIND_DATA *wfd)
{
	Search *s = calloc(1, sizeof *s);
	s->count = scandir(".", &s->names, is_card, alphasort);
	FindNextFlashCard(s, wfd);
	return s;
}
