/* Stand-in for GistLib.dll, the native client of the GIST guide server, as PMC.Plugins.EPG.GIST
   calls it (Initialize, Download, GetTrialKey, get_KeyType, get_KeyExpiryDate, get_LastErrorCode,
   get_LastErrorString, get_DownloadProgress). The server is a folder on this machine named by the
   environment variable GIST_SERVER: <server>/keys.txt holds one key a line ("KEY TYPE YYYY-MM-DD",
   TYPE Trial/Normal/Demo), <server>/<locale>/ the guide data set (zip and xml files). Initialize
   checks the key against keys.txt; Download copies the locale's data set into the client's path
   (replacing the files there); GetTrialKey adds a Trial key, valid 14 days, for a locale the
   server has. Strings are returned malloc'd (the marshaller frees them), paths may use '\'.
   Mapped by <dllmap dll="GistLib.dll"> in PMC.Plugins.EPG.GIST.dll.config. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <dirent.h>
#include <unistd.h>
#include <sys/stat.h>

static char g_path[1024], g_key[256], g_type[32] = "Invalid", g_expiry[32], g_error[64] = "G_OK";
static int g_code = 0;
static volatile int g_progress = 0;

static char *copystr(const char *s) { char *r = malloc(strlen(s) + 1); strcpy(r, s); return r; }

static int fail(int code, const char *error) { g_code = code; strcpy(g_error, error); return 0; }

static void unixpath(char *dst, const char *src, size_t n)
{
	size_t i;
	for (i = 0; src[i] && i < n - 1; i++)
		dst[i] = src[i] == '\\' ? '/' : src[i];
	dst[i] = 0;
	while (i > 1 && dst[i - 1] == '/')
		dst[--i] = 0;
}

static const char *server(void) { return getenv("GIST_SERVER"); }

/* looks the key up in keys.txt; fills type and expiry */
static int findkey(const char *key, char *type, char *expiry)
{
	char file[1100], k[256], t[32], e[32], line[512];
	int found = 0;
	FILE *f;
	if (!server()) return 0;
	snprintf(file, sizeof file, "%s/keys.txt", server());
	if (!(f = fopen(file, "r"))) return 0;
	while (!found && fgets(line, sizeof line, f))
		if (sscanf(line, "%255s %31s %31s", k, t, e) == 3 && strcmp(k, key) == 0) {
			strcpy(type, t);
			strcpy(expiry, e);
			found = 1;
		}
	fclose(f);
	return found;
}

static int expired(const char *expiry)
{
	char today[16];
	time_t now = time(NULL);
	strftime(today, sizeof today, "%Y-%m-%d", localtime(&now));
	return strcmp(expiry, today) < 0;
}

int Initialize(const char *path, const char *key)
{
	strcpy(g_type, "Invalid");
	g_expiry[0] = 0;
	unixpath(g_path, path ? path : "", sizeof g_path);
	mkdir(g_path, 0777);
	if (!server()) return fail(-1, "G_ERR_NO_SERVER");
	if (!key || !*key || !findkey(key, g_type, g_expiry)) return fail(-2, "G_ERR_INVALID_KEY");
	snprintf(g_key, sizeof g_key, "%s", key);
	g_code = 0;
	strcpy(g_error, "G_OK");
	return 1;
}

static int copyfile(const char *from, const char *to)
{
	char buf[8192];
	size_t n;
	FILE *in = fopen(from, "rb"), *out;
	if (!in) return 0;
	if (!(out = fopen(to, "wb"))) { fclose(in); return 0; }
	while ((n = fread(buf, 1, sizeof buf, in)) > 0)
		fwrite(buf, 1, n, out);
	fclose(in);
	fclose(out);
	return 1;
}

static int isfile(const char *p) { struct stat st; return stat(p, &st) == 0 && S_ISREG(st.st_mode); }

int Download(const char *path, const char *key, const char *locale)
{
	char src[1100], from[1400], to[1400], dst[1024];
	struct dirent *d;
	DIR *dir;
	int total = 0, done = 0;

	g_progress = 0;
	if (!Initialize(path, key)) return 0;
	if (expired(g_expiry)) return fail(-3, "G_ERR_KEY_EXPIRED");
	snprintf(src, sizeof src, "%s/%s", server(), locale ? locale : "");
	if (!(dir = opendir(src))) return fail(-4, "G_ERR_UNSUPPORTED_LOCALE");
	strcpy(dst, g_path);

	/* the new data set replaces the files of the last one */
	DIR *old = opendir(dst);
	if (old) {
		while ((d = readdir(old))) {
			snprintf(to, sizeof to, "%s/%s", dst, d->d_name);
			if (isfile(to)) unlink(to);
		}
		closedir(old);
	}
	while ((d = readdir(dir))) {
		snprintf(from, sizeof from, "%s/%s", src, d->d_name);
		if (isfile(from)) total++;
	}
	rewinddir(dir);
	while ((d = readdir(dir))) {
		snprintf(from, sizeof from, "%s/%s", src, d->d_name);
		if (!isfile(from)) continue;
		snprintf(to, sizeof to, "%s/%s", dst, d->d_name);
		if (!copyfile(from, to)) { closedir(dir); return fail(-5, "G_ERR_DOWNLOAD"); }
		g_progress = 100 * ++done / total;
	}
	closedir(dir);
	g_progress = 100;
	g_code = 0;
	strcpy(g_error, "G_OK");
	return 1;
}

char *GetTrialKey(const char *countryCode)
{
	char dir[1100], file[1100], key[64], expiry[16];
	struct stat st;
	time_t now = time(NULL), until = now + 14 * 24 * 3600;
	FILE *f;

	if (!server()) { fail(-1, "G_ERR_NO_SERVER"); return NULL; }
	snprintf(dir, sizeof dir, "%s/%s", server(), countryCode ? countryCode : "");
	if (!countryCode || !*countryCode || stat(dir, &st) != 0 || !S_ISDIR(st.st_mode)) {
		fail(-4, "G_ERR_UNSUPPORTED_LOCALE");
		return NULL;
	}
	snprintf(key, sizeof key, "TRIAL-%s-%ld", countryCode, (long)now);
	strftime(expiry, sizeof expiry, "%Y-%m-%d", localtime(&until));
	snprintf(file, sizeof file, "%s/keys.txt", server());
	if (!(f = fopen(file, "a"))) { fail(-5, "G_ERR_TRIAL_KEY"); return NULL; }
	fprintf(f, "%s Trial %s\n", key, expiry);
	fclose(f);
	g_code = 0;
	strcpy(g_error, "G_OK");
	return copystr(key);
}

char *get_KeyType(void) { return copystr(g_type); }
char *get_KeyExpiryDate(void) { return g_expiry[0] ? copystr(g_expiry) : NULL; }
int get_LastErrorCode(void) { return g_code; }
char *get_LastErrorString(void) { return copystr(g_error); }
int get_DownloadProgress(void) { return g_progress; }
