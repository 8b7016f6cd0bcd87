/*
 * Stand-in for the INI-file functions of Windows' KERNEL32.DLL, which Mono cannot load.
 * FXCommon.dll.config maps KERNEL32.DLL to this library, so FXIni reads and writes profiles.ini
 * through it. Only the three functions that FXIni calls are here, with 8-bit text.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* The arguments of one call and what it has done so far. */
struct job {
    const char *section, *key, *value;
    char *out;
    int size, len, found, inside, done;
    FILE *file;
};

typedef void (*visit_fn)(struct job *job, const char *line, const char *section, const char *key,
                         const char *value, int header);

/* FXIni names the file with Windows' separator: '\\' stands for '/'. */
static char *unix_path(const char *file)
{
    char *path = strdup(file), *c;
    for (c = path; *c; c++)
        if (*c == '\\') *c = '/';
    return path;
}

/* The whole file as one string, or NULL when it can't be read. */
static char *load(const char *path)
{
    FILE *f = fopen(path, "rb");
    char *text;
    long size;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    rewind(f);
    text = calloc(size + 1, 1);
    if (fread(text, 1, size, f) != (size_t)size) text[0] = 0;
    fclose(f);
    return text;
}

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s)) s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = 0;
    return s;
}

/* Hands every line of text to visit with the section it stands in, and for a key=value line its
   key and value; a "[section]" line comes with header set. */
static void each_line(char *text, visit_fn visit, struct job *job)
{
    char *section = NULL, *line, *next, *copy, *name, *eq;
    for (line = text; line && *line; line = next) {
        next = strchr(line, '\n');
        if (next) *next++ = 0;
        if (*line && line[strlen(line) - 1] == '\r') line[strlen(line) - 1] = 0;
        copy = strdup(line);
        name = trim(copy);
        eq = strchr(name, '=');
        if (*name == '[' && strchr(name, ']')) {
            *strchr(name, ']') = 0;
            free(section);
            section = strdup(trim(name + 1));
            visit(job, line, section, NULL, NULL, 1);
        } else if (*name != ';' && eq) {
            *eq = 0;
            visit(job, line, section, trim(name), trim(eq + 1), 0);
        } else {
            visit(job, line, section, NULL, NULL, 0);
        }
        free(copy);
    }
    free(section);
}

static int same(const char *a, const char *b)
{
    return a && b && strcasecmp(a, b) == 0;
}

/* Adds a name and its NUL to the list, while the list's own closing NUL still fits. */
static void add_name(struct job *job, const char *name)
{
    int n = strlen(name) + 1;
    if (job->len + n + 1 > job->size) return;
    memcpy(job->out + job->len, name, n);
    job->len += n;
}

/* Puts text in the caller's buffer, cut to its size. */
static void put_value(struct job *job, const char *text)
{
    strncpy(job->out, text, job->size - 1);
    job->out[job->size - 1] = 0;
    job->len = strlen(job->out);
}

static void read_line(struct job *job, const char *line, const char *section, const char *key,
                      const char *value, int header)
{
    (void)line;
    if (!job->section) {
        if (header) add_name(job, section);
    } else if (!same(section, job->section)) {
        return;
    } else if (!job->key) {
        if (key) add_name(job, key);
    } else if (!job->found && same(key, job->key)) {
        put_value(job, value);
        job->found = 1;
    }
}

static void add_key(struct job *job)
{
    if (!job->done && job->key && job->value) fprintf(job->file, "%s=%s\n", job->key, job->value);
    job->done = 1;
}

static void write_line(struct job *job, const char *line, const char *section, const char *key,
                       const char *value, int header)
{
    int inside = same(section, job->section);
    (void)value;
    if (job->inside && !inside) add_key(job);
    job->inside = inside;
    job->found |= inside;
    if (inside && (!job->key || (!header && same(key, job->key)))) {
        if (!header) add_key(job);
        return;
    }
    fprintf(job->file, "%s\n", line);
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *result,
                            int size, const char *file)
{
    struct job job = {section, key, NULL, result, size, 0, 0, 0, 0, NULL};
    char *path, *text;
    if (size < 2) return 0;
    path = unix_path(file);
    text = load(path);
    if (text) each_line(text, read_line, &job);
    if (!section || !key) {
        job.out[job.len] = 0;
    } else if (!job.found) {
        put_value(&job, def ? def : "");
    }
    free(text);
    free(path);
    return job.len;
}

int GetPrivateProfileStringA(const char *section, const char *key, const char *def, char *result,
                             int size, const char *file)
{
    return GetPrivateProfileString(section, key, def, result, size, file);
}

int WritePrivateProfileString(const char *section, const char *key, const char *value,
                              const char *file)
{
    struct job job = {section, key, value, NULL, 0, 0, 0, 0, 0, NULL};
    char *path = unix_path(file), *text = load(path);
    job.file = fopen(path, "w");
    if (job.file) {
        if (text) each_line(text, write_line, &job);
        if (job.inside) add_key(&job);
        if (!job.found && key && value) fprintf(job.file, "[%s]\n%s=%s\n", section, key, value);
        fclose(job.file);
    }
    free(text);
    free(path);
    return job.file != NULL;
}
