/*
 * Stand-in for the licensing SDK's id_gen tool, which computes the ids sent to the licence server:
 *   id_gen hwid          reads a serial number on standard input, prints its hardware id
 *   id_gen deactivation  reads a licence on standard input, prints its deactivation id
 * The id is a hash of the kind, this machine's identity (/etc/machine-id and the host name) and
 * the input: the same input gives the same id on this machine, another input another id.
 */
#include <stdio.h>
#include <string.h>
#include <unistd.h>

#define OFFSET_BASIS 14695981039346656037ULL
#define PRIME 1099511628211ULL

/* 64-bit FNV-1a over a block of bytes, continuing from hash. */
static unsigned long long Mix(unsigned long long hash, const char *data, size_t length)
{
	size_t i;
	for (i = 0; i < length; i++)
	{
		hash ^= (unsigned char)data[i];
		hash *= PRIME;
	}
	return hash;
}

/* Spreads every input bit over the whole value, so near inputs give unlike ids. */
static unsigned long long Finish(unsigned long long hash)
{
	hash ^= hash >> 33;
	hash *= 0xFF51AFD7ED558CCDULL;
	hash ^= hash >> 33;
	hash *= 0xC4CEB9FE1A85EC53ULL;
	return hash ^ (hash >> 33);
}

static unsigned long long MixFile(unsigned long long hash, const char *path)
{
	char buffer[4096];
	size_t length;
	FILE *file = fopen(path, "r");
	if (!file)
		return hash;
	while ((length = fread(buffer, 1, sizeof(buffer), file)) > 0)
		hash = Mix(hash, buffer, length);
	fclose(file);
	return hash;
}

int main(int argc, char **argv)
{
	char buffer[4096], host[256] = "";
	size_t length;
	unsigned long long first, second;

	if (argc != 2 || (strcmp(argv[1], "hwid") != 0 && strcmp(argv[1], "deactivation") != 0))
	{
		fprintf(stderr, "usage: id_gen hwid|deactivation < input\n");
		return 2;
	}
	first = Mix(OFFSET_BASIS, argv[1], strlen(argv[1]) + 1);
	first = MixFile(first, "/etc/machine-id");
	gethostname(host, sizeof(host) - 1);
	first = Mix(first, host, strlen(host) + 1);
	while ((length = fread(buffer, 1, sizeof(buffer), stdin)) > 0)
		first = Mix(first, buffer, length);
	/* A second round over the first hash gives the other half of the id. */
	second = Finish(Mix(first, (const char *)&first, sizeof(first)));
	first = Finish(first);
	printf("%04llX-%04llX-%04llX-%04llX-%04llX-%04llX-%04llX-%04llX\n",
		first >> 48, (first >> 32) & 0xFFFF, (first >> 16) & 0xFFFF, first & 0xFFFF,
		second >> 48, (second >> 32) & 0xFFFF, (second >> 16) & 0xFFFF, second & 0xFFFF);
	return 0;
}
