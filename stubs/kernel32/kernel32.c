/*
 * Stand-in for the two Windows profile functions of kernel32 that LibSelleren's IniFile calls,
 * GetPrivateProfileString and WritePrivateProfileString, which do not exist off Windows.
 * The build compiles it with gcc into libkernel32.so beside LibSelleren.dll, where Mono finds it.
 * The file holds [section] lines, each followed by its key=value lines; names match without
 * regard to case. A read of a missing file, section or key gives the default; a NULL key reads
 * the section's key names, each ended by a NUL. A write creates the file, the section or the key,
 * or replaces the value; a NULL value deletes the key and a NULL key deletes the section.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

/* Trims the white space around s in place and returns its start. */
static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

/* If line is "[name]", copies name into section and returns 1. */
static int section_of(const char *line, char *section, size_t size)
{
    char copy[4096], *s, *close;
    snprintf(copy, sizeof copy, "%s", line);
    s = trim(copy);
    if (*s != '[' || (close = strchr(s, ']')) == NULL)
        return 0;
    *close = '\0';
    snprintf(section, size, "%s", trim(s + 1));
    return 1;
}

/* If line is "key=value", copies the trimmed key and value and returns 1. */
static int entry_of(const char *line, char *key, char *value, size_t size)
{
    char copy[4096], *eq;
    snprintf(copy, sizeof copy, "%s", line);
    if ((eq = strchr(copy, '=')) == NULL)
        return 0;
    *eq = '\0';
    snprintf(key, size, "%s", trim(copy));
    snprintf(value, size, "%s", trim(eq + 1));
    return 1;
}

/* Copies at most size-1 characters of text and a NUL, and returns how many it copied. */
static int copy_out(const char *text, char *ret, int size)
{
    int n = (int)strlen(text);
    if (size <= 0)
        return 0;
    if (n > size - 1)
        n = size - 1;
    memcpy(ret, text, n);
    ret[n] = '\0';
    return n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
    FILE *f = fopen(path, "r");
    char *line = NULL, current[4096] = "", k[4096], v[4096];
    size_t cap = 0;
    int in_section = 0, used = 0, found = 0;

    if (f == NULL)
        return copy_out(def ? def : "", ret, size);
    while (getline(&line, &cap, f) != -1)
    {
        if (section_of(line, current, sizeof current))
        {
            in_section = strcasecmp(current, section) == 0;
            continue;
        }
        if (!in_section || !entry_of(line, k, v, sizeof k))
            continue;
        if (key == NULL)
        {
            /* Key names, each ended by a NUL, with room kept for the closing NUL. */
            int n = (int)strlen(k);
            if (used + n + 2 > size)
                break;
            memcpy(ret + used, k, n + 1);
            used += n + 1;
            found = 1;
        }
        else if (strcasecmp(k, key) == 0)
        {
            used = copy_out(v, ret, size);
            found = 1;
            break;
        }
    }
    free(line);
    fclose(f);
    if (key == NULL && size > 0)
    {
        ret[used] = '\0';
        return used;
    }
    return found ? used : copy_out(def ? def : "", ret, size);
}

long long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    FILE *f = fopen(path, "r");
    char **lines = NULL, *line = NULL, current[4096], k[4096], v[4096];
    size_t cap = 0, count = 0, i;
    int in_section = 0, section_seen = 0, done = 0;

    if (f != NULL)
    {
        while (getline(&line, &cap, f) != -1)
        {
            lines = realloc(lines, (count + 1) * sizeof *lines);
            lines[count++] = strdup(line);
        }
        fclose(f);
    }
    free(line);
    if ((f = fopen(path, "w")) == NULL)
        return 0;
    for (i = 0; i < count; i++)
    {
        if (section_of(lines[i], current, sizeof current))
        {
            if (in_section && !done && key != NULL && val != NULL)
            {
                fprintf(f, "%s=%s\n", key, val);
                done = 1;
            }
            in_section = strcasecmp(current, section) == 0;
            section_seen |= in_section;
        }
        else if (in_section && key != NULL && entry_of(lines[i], k, v, sizeof k) && strcasecmp(k, key) == 0)
        {
            /* The key's line is replaced by its new value, or dropped for a NULL value. */
            if (val != NULL && !done)
                fprintf(f, "%s=%s\n", key, val);
            done = 1;
            continue;
        }
        if (in_section && key == NULL)
            continue;
        fputs(lines[i], f);
        if (lines[i][strlen(lines[i]) - 1] != '\n')
            fputc('\n', f);
    }
    if (key != NULL && val != NULL && !done)
    {
        if (!section_seen)
            fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, val);
    }
    for (i = 0; i < count; i++)
        free(lines[i]);
    free(lines);
    return fclose(f) == 0;
}
