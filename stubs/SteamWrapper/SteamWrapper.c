/*
 * Stands in for the Steam client library: the native SteamWrapper that
 * PlatformerEngine/src/SteamUtils.cs calls through DllImport("SteamWrapper").
 *
 * Everything is kept in one local data folder: $PLATFORMER_DATA_DIR, or $HOME/.platformer
 * when that is unset or empty (created when needed).
 *   - cloud files (steam_writeFile etc.): plain files of the same name in that folder (a plain
 *     name only: no "/", and none of the three file names below)
 *   - achievements.txt: the unlocked achievement indices, one a line
 *   - leaderboards.txt: the boards that exist, one name a line; a board's id is its line number
 *   - scores.txt: the best score of each user on each board, lines "<board id> <score> <name>"
 * Steam "runs" (init succeeds) but the game is not subscribed (the store answers unpaid).
 * Leaderboard results are queued and delivered only from steam_runCallbacks.
 */
#include <pwd.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define MAX_LINE 256
#define MAX_ENTRIES 10
#define MAX_PENDING 64

/* Matches New_LeaderboardEntry_t in GameInformation.cs (sequential layout). */
typedef struct {
    uint32_t steamUserID;
    const char *steamUserName;
    int32_t globalRank;
    int32_t score;
} LeaderboardEntry;

typedef void (*FindCallback)(const char *name, uint64_t board);
typedef void (*DownloadCallback)(LeaderboardEntry entries[MAX_ENTRIES], uint64_t board);

typedef struct {
    int isDownload;           /* 0: find result, 1: download result */
    uint64_t board;
    char name[MAX_LINE];      /* board name, for a find result */
} Pending;

static uint32_t appID;
static FindCallback findCallback;
static DownloadCallback downloadCallback;
static Pending pending[MAX_PENDING];
static int pendingCount;

/* ---- data folder ---- */

static void makeDirs(const char *dir)
{
    char tmp[4096];
    snprintf(tmp, sizeof tmp, "%s", dir);
    for (char *p = tmp + 1; *p; p++) {
        if (*p == '/') {
            *p = 0;
            mkdir(tmp, 0755);
            *p = '/';
        }
    }
    mkdir(tmp, 0755);
}

/* Writes "<data folder>/<name>" into out (creating the folder); false when it does not fit. */
static bool dataPath(char *out, size_t size, const char *name)
{
    char dir[4096];
    const char *env = getenv("PLATFORMER_DATA_DIR");
    if (env && *env) {
        snprintf(dir, sizeof dir, "%s", env);
    } else {
        const char *home = getenv("HOME");
        if (!home || !*home) {
            struct passwd *pw = getpwuid(getuid());
            home = pw ? pw->pw_dir : "/tmp";
        }
        snprintf(dir, sizeof dir, "%s/.platformer", home);
    }
    makeDirs(dir);
    return (size_t)snprintf(out, size, "%s/%s", dir, name) < size;
}

/* The path of a cloud file: a plain name only, never the stand-in's own files. */
static bool cloudPath(char *out, size_t size, const char *name)
{
    if (!name || !*name || strchr(name, '/') || strchr(name, '\\') ||
        !strcmp(name, ".") || !strcmp(name, "..") || !strcmp(name, "achievements.txt") ||
        !strcmp(name, "leaderboards.txt") || !strcmp(name, "scores.txt"))
        return false;
    return dataPath(out, size, name);
}

static void chomp(char *s)
{
    s[strcspn(s, "\r\n")] = 0;
}

/* ---- start-up, user, store ---- */

EXPORT bool steam_restartAppIfNecessary(uint32_t id)
{
    appID = id;
    return false;
}

EXPORT bool steam_init(void) { return true; }
EXPORT void steam_shutdown(void) {}
EXPORT bool steam_subscribed(void) { return false; }
EXPORT uint32_t get_appID(void) { return appID; }
EXPORT bool steam_activeConnection(void) { return true; }

EXPORT void activateGameOverlayToStore(uint32_t id)
{
    printf("SteamWrapper: store overlay requested for app %u (no store in the stand-in)\n", id);
    fflush(stdout);
}

static const char *userName(void)
{
    const char *name = getenv("USER");
    if (!name || !*name)
        name = getenv("LOGNAME");
    if (!name || !*name) {
        struct passwd *pw = getpwuid(getuid());
        name = pw ? pw->pw_name : "Player";
    }
    return name;
}

/* Copies the login name (not terminated when it fills the buffer); returns its byte count. */
EXPORT int32_t steam_getPlayerName(char *buffer, int32_t bufferSize)
{
    const char *name = userName();
    int32_t n = (int32_t)strlen(name);
    if (!buffer || bufferSize <= 0)
        return 0;
    if (n > bufferSize)
        n = bufferSize;
    memcpy(buffer, name, (size_t)n);
    if (n < bufferSize)
        buffer[n] = 0;
    return n;
}

/* ---- cloud files ---- */

EXPORT bool steam_writeFile(const char *fileName, const uint8_t *data, int32_t len)
{
    char path[4096];
    if (len < 0 || (len > 0 && !data) || !cloudPath(path, sizeof path, fileName))
        return false;
    FILE *f = fopen(path, "wb");
    if (!f)
        return false;
    bool ok = fwrite(data, 1, (size_t)len, f) == (size_t)len;
    return (fclose(f) == 0) && ok;
}

EXPORT int32_t steam_getFileSize(const char *fileName)
{
    char path[4096];
    struct stat st;
    if (!cloudPath(path, sizeof path, fileName) || stat(path, &st) != 0 || !S_ISREG(st.st_mode))
        return 0;
    return st.st_size > INT32_MAX ? INT32_MAX : (int32_t)st.st_size;
}

EXPORT int32_t steam_readFile(const char *fileName, uint8_t *buffer, int32_t len)
{
    char path[4096];
    if (!buffer || len <= 0 || !cloudPath(path, sizeof path, fileName))
        return 0;
    FILE *f = fopen(path, "rb");
    if (!f)
        return 0;
    int32_t n = (int32_t)fread(buffer, 1, (size_t)len, f);
    fclose(f);
    return n;
}

EXPORT bool steam_fileExists(const char *fileName)
{
    char path[4096];
    struct stat st;
    return cloudPath(path, sizeof path, fileName) && stat(path, &st) == 0 && S_ISREG(st.st_mode);
}

EXPORT bool steam_deleteFile(const char *fileName)
{
    char path[4096];
    return cloudPath(path, sizeof path, fileName) && unlink(path) == 0;
}

/* ---- achievements ---- */

EXPORT void ach_init(void) {}
EXPORT void ach_cleanup(void) {}

EXPORT bool ach_isUnlocked(int32_t index)
{
    char path[4096], line[MAX_LINE];
    bool found = false;
    if (!dataPath(path, sizeof path, "achievements.txt"))
        return false;
    FILE *f = fopen(path, "r");
    if (!f)
        return false;
    while (!found && fgets(line, sizeof line, f)) {
        int unlocked;
        found = sscanf(line, "%d", &unlocked) == 1 && unlocked == index;
    }
    fclose(f);
    return found;
}

EXPORT void ach_unlock(int32_t index)
{
    char path[4096];
    if (index < 0 || ach_isUnlocked(index) || !dataPath(path, sizeof path, "achievements.txt"))
        return;
    FILE *f = fopen(path, "a");
    if (f) {
        fprintf(f, "%d\n", index);
        fclose(f);
    }
}

EXPORT void ach_clearAll(void)
{
    char path[4096];
    if (dataPath(path, sizeof path, "achievements.txt"))
        unlink(path);
}

/* ---- leaderboards ---- */

/* Finds a board by name (when name is set) or by id; returns its id and copies its name, or 0. */
static uint64_t findBoard(const char *name, uint64_t id, char *nameOut)
{
    char path[4096], line[MAX_LINE];
    uint64_t lineNo = 0, result = 0;
    if (!dataPath(path, sizeof path, "leaderboards.txt"))
        return 0;
    FILE *f = fopen(path, "r");
    if (!f)
        return 0;
    while (!result && fgets(line, sizeof line, f)) {
        lineNo++;
        chomp(line);
        if (*line && (name ? !strcmp(line, name) : lineNo == id)) {
            result = lineNo;
            if (nameOut)
                snprintf(nameOut, MAX_LINE, "%s", line);
        }
    }
    fclose(f);
    return result;
}

static bool queue(int isDownload, uint64_t board, const char *name)
{
    if (pendingCount == MAX_PENDING)
        return false;
    pending[pendingCount].isDownload = isDownload;
    pending[pendingCount].board = board;
    snprintf(pending[pendingCount].name, sizeof pending[0].name, "%s", name ? name : "");
    pendingCount++;
    return true;
}

EXPORT void leaderboard_init(FindCallback find, DownloadCallback download)
{
    findCallback = find;
    downloadCallback = download;
}

/* A missing board gets no callback at all. */
EXPORT void steam_findLeaderboard(const char *name)
{
    char found[MAX_LINE];
    uint64_t board = name ? findBoard(name, 0, found) : 0;
    if (board)
        queue(0, board, found);
}

typedef struct {
    uint64_t board;
    int32_t score;
    char name[MAX_LINE];
} Score;

/* Reads every line of scores.txt into a malloc'ed array; returns the count. */
static int readScores(Score **out)
{
    char path[4096], line[MAX_LINE + 64];
    int count = 0, cap = 0;
    Score *all = NULL;
    *out = NULL;
    if (!dataPath(path, sizeof path, "scores.txt"))
        return 0;
    FILE *f = fopen(path, "r");
    if (!f)
        return 0;
    while (fgets(line, sizeof line, f)) {
        unsigned long long board;
        int score, used = 0;
        chomp(line);
        if (sscanf(line, "%llu %d %n", &board, &score, &used) < 2 || !used)
            continue;
        if (count == cap) {
            cap = cap ? cap * 2 : 16;
            Score *grown = realloc(all, (size_t)cap * sizeof *all);
            if (!grown)
                break;
            all = grown;
        }
        all[count].board = board;
        all[count].score = score;
        snprintf(all[count].name, MAX_LINE, "%s", line + used);
        count++;
    }
    fclose(f);
    *out = all;
    return count;
}

/* Keeps the user's best score on the board. */
EXPORT void steam_uploadLeaderboardScore(uint64_t board, int32_t score)
{
    char path[4096], name[MAX_LINE];
    Score *all;
    if (!findBoard(NULL, board, NULL))
        return;
    snprintf(name, sizeof name, "%s", userName());
    for (char *p = name; *p; p++)
        if (*p == '\n' || *p == '\r')
            *p = ' ';
    int count = readScores(&all), mine = -1;
    for (int i = 0; i < count && mine < 0; i++)
        if (all[i].board == board && !strcmp(all[i].name, name))
            mine = i;
    if (mine < 0 || all[mine].score < score) {
        FILE *f = dataPath(path, sizeof path, "scores.txt") ? fopen(path, "w") : NULL;
        if (f) {
            for (int i = 0; i < count; i++)
                if (i != mine)
                    fprintf(f, "%llu %d %s\n", (unsigned long long)all[i].board, all[i].score, all[i].name);
            fprintf(f, "%llu %d %s\n", (unsigned long long)board, score, name);
            fclose(f);
        }
    }
    free(all);
}

/* True when the request was taken; the top 10 arrive later through steam_runCallbacks. */
EXPORT bool steam_downloadLeaderboardScore(uint64_t board)
{
    return findBoard(NULL, board, NULL) && queue(1, board, NULL);
}

static int byScore(const void *a, const void *b)
{
    const Score *x = a, *y = b;
    if (x->score != y->score)
        return x->score < y->score ? 1 : -1;
    return strcmp(x->name, y->name);
}

static uint32_t userID(const char *name)
{
    uint32_t h = 2166136261u; /* FNV-1a: a stable id for a user name */
    for (; *name; name++)
        h = (h ^ (uint8_t)*name) * 16777619u;
    return h;
}

static void deliverScores(uint64_t board)
{
    LeaderboardEntry entries[MAX_ENTRIES];
    Score *all;
    int count = readScores(&all), n = 0;
    memset(entries, 0, sizeof entries);
    for (int i = 0; i < count; i++)
        if (all[i].board == board)
            all[n++] = all[i];
    if (n > 1)
        qsort(all, (size_t)n, sizeof *all, byScore);
    for (int i = 0; i < n && i < MAX_ENTRIES; i++) {
        entries[i].steamUserID = userID(all[i].name);
        entries[i].steamUserName = all[i].name;
        entries[i].globalRank = i + 1;
        entries[i].score = all[i].score;
    }
    if (downloadCallback)
        downloadCallback(entries, board);
    free(all);
}

/* Delivers what was queued before this call; requests made inside a callback wait for the next. */
EXPORT void steam_runCallbacks(void)
{
    Pending now[MAX_PENDING];
    int count = pendingCount;
    memcpy(now, pending, (size_t)count * sizeof *now);
    pendingCount = 0;
    for (int i = 0; i < count; i++) {
        if (now[i].isDownload)
            deliverScores(now[i].board);
        else if (findCallback)
            findCallback(now[i].name, now[i].board);
    }
}
