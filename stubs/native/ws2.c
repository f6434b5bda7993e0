/* Stand-in for the device's ws2.dll (Winsock 2): the calls IrDAClass makes to ask the device in
   front of the infrared port for its OBEX service (IAS), and Bluetooth discovery. The devices in
   Bluetooth range come from the environment variable WELLANO_BLUETOOTH_DEVICES, a list of
   name=address pairs split by ';', the six-byte address written as 00:11:22:33:44:55. */
#define _GNU_SOURCE
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>

#define WSA_E_NO_MORE 10110
#define AF_IRDA 22
#define AF_BTH 32

int WSAStartup(unsigned short version, void *data)
{
	memset(data, 0, 400);
	((unsigned short *)data)[0] = version;
	((unsigned short *)data)[1] = 0x0202;
	return 0;
}

int WSACleanup(void)
{
	return 0;
}

static int sockets;

int socket(int af, int type, int protocol)
{
	if (af != AF_IRDA) { errno = 10047; return -1; } /* WSAEAFNOSUPPORT */
	return ++sockets;
}

/* IRLMP_IAS_QUERY: the device answers with the integer LSAP selector of its OBEX service. The
   answer is an IAS_QUERY: device id (4), class name (61), attribute name (61), then the
   attribute, whose first field is the integer. */
int getsockopt(int s, unsigned level, unsigned name, char *value, int *length)
{
	uint32_t lsapSel = 3;
	if (s < 1 || s > sockets || level != 0xFF || name != 0x12 || *length < 130) { errno = 10022; return -1; }
	memcpy(value + 128, &lsapSel, 4);
	return 0;
}

int send(int s, const char *buffer, int length, int flags)
{
	if (s < 1 || s > sockets) { errno = 10038; return -1; } /* WSAENOTSOCK */
	return length;
}

int closesocket(int s)
{
	return (s < 1 || s > sockets) ? -1 : 0;
}

/* WSAQUERYSET as the program lays it out. */
typedef struct {
	int dwSize;
	char *szServiceInstanceName;
	void *lpServiceClassId, *lpVersion;
	char *lpszComment;
	int dwNameSpace;
	void *lpNSProviderId;
	char *lpszContext;
	int dwNumberOfProtocols;
	void *lpafpProtocols;
	char *lpszQueryString;
	int dwNumberOfCsAddrs;
	unsigned char *lpcsaBuffer;
	int dwOutputFlags;
	void *lpBlob;
} WSAQUERYSET;

/* A lookup's handle is a 32-bit number, as the program keeps it: its place in this table plus 1. */
typedef struct { char *list, *next; } Lookup;
static Lookup lookups[16];

static Lookup *lookup(int handle)
{
	return (handle < 1 || handle > 16 || lookups[handle - 1].list == NULL) ? NULL : &lookups[handle - 1];
}

int WSALookupServiceBegin(WSAQUERYSET *restrictions, int flags, int *handle)
{
	const char *devices = getenv("WELLANO_BLUETOOTH_DEVICES");
	int i;
	for (i = 0; i < 16 && lookups[i].list; i++)
		;
	if (i == 16) { errno = 10055; return -1; } /* WSAENOBUFS */
	lookups[i].list = lookups[i].next = strdup(devices ? devices : "");
	*handle = i + 1;
	return 0;
}

/* Memory that a 32-bit address reaches, where the device's SOCKADDR_BTH goes: the program reads
   its address as a 32-bit value. */
static unsigned char *lowMemory(void)
{
	static unsigned char *low;
	if (low == NULL)
	{
#ifdef MAP_32BIT
		low = mmap(NULL, 65536, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
#else
		low = mmap((void *)0x10000000, 65536, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
#endif
	}
	return low;
}

/* Each call gives the next device: its name, and a CSADDR_INFO laid out as on the 32-bit device,
   whose remote address (at 8, its length at 12) is the device's 40-byte SOCKADDR_BTH: family 32
   at 0, the address at 8, least significant byte first. After the last device the call fails
   with WSA_E_NO_MORE. */
int WSALookupServiceNext(int handle, int flags, int *size, unsigned char *results)
{
	Lookup *l = lookup(handle);
	static int slot;
	char *entry, *eq;
	unsigned char *sockaddr, *csaddr;
	WSAQUERYSET *q = (WSAQUERYSET *)results;
	unsigned address[6];
	int i;
	if (l == NULL) { errno = 6; return -1; } /* WSA_INVALID_HANDLE */
	while (*l->next == ';') l->next++;
	if (*l->next == 0 || *size < (int)sizeof *q + 300) { errno = WSA_E_NO_MORE; return -1; }
	entry = l->next;
	l->next += strcspn(l->next, ";");
	if (*l->next) *l->next++ = 0;
	eq = strchr(entry, '=');
	memset(address, 0, sizeof address);
	if (eq) { *eq = 0; sscanf(eq + 1, "%x:%x:%x:%x:%x:%x", &address[0], &address[1], &address[2], &address[3], &address[4], &address[5]); }
	sockaddr = lowMemory() + 40 * (slot++ % 1600);
	memset(sockaddr, 0, 40);
	sockaddr[0] = AF_BTH;
	for (i = 0; i < 6; i++) sockaddr[8 + i] = address[5 - i];
	memset(results, 0, sizeof *q + 300);
	csaddr = results + sizeof *q;
	*(uint32_t *)(csaddr + 8) = (uint32_t)(uintptr_t)sockaddr;
	*(int32_t *)(csaddr + 12) = 40;
	strncpy((char *)csaddr + 24, entry, 250);
	q->dwSize = sizeof *q;
	q->szServiceInstanceName = (char *)csaddr + 24;
	q->dwNameSpace = 16; /* NS_BTH */
	q->dwNumberOfCsAddrs = 1;
	q->lpcsaBuffer = csaddr;
	return 0;
}

int WSALookupServiceEnd(int handle)
{
	Lookup *l = lookup(handle);
	if (l == NULL) return -1;
	free(l->list);
	l->list = l->next = NULL;
	return 0;
}
