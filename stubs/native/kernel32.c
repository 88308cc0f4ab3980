/* Stand-in for the entry points of the Windows kernel library (kernel32.dll) that the program calls,
   for Mono on Linux: profile (INI) strings kept in the named file and short path names (the path
   itself). */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define LINE_MAX_CHARS 4096

static char *trim(char *s)
{
    char *end;
    while (*s == ' ' || *s == '\t')
        s++;
    end = s + strlen(s);
    while (end > s && (end[-1] == '\n' || end[-1] == '\r' || end[-1] == ' ' || end[-1] == '\t'))
        *--end = 0;
    return s;
}

/* Is line a "[section]" header; with name, is it that section's. */
static int is_section(char *line, const char *name)
{
    char *s = trim(line), *close;
    if (*s != '[' || (close = strchr(s, ']')) == NULL)
        return 0;
    if (name == NULL)
        return 1;
    return (size_t)(close - s - 1) == strlen(name) && strncasecmp(s + 1, name, strlen(name)) == 0;
}

/* Is line "key=value" for key; then *value points at the value. */
static int is_key(char *line, const char *key, char **value)
{
    char *s = trim(line), *eq = strchr(s, '=');
    char *k_end;
    if (eq == NULL || *s == ';' || *s == '[')
        return 0;
    k_end = eq;
    while (k_end > s && (k_end[-1] == ' ' || k_end[-1] == '\t'))
        k_end--;
    if ((size_t)(k_end - s) != strlen(key) || strncasecmp(s, key, strlen(key)) != 0)
        return 0;
    *value = trim(eq + 1);
    return 1;
}

int32_t GetPrivateProfileString(const char *section, const char *key, const char *def, char *buffer, int32_t size, const char *file)
{
    char line[LINE_MAX_CHARS], *value;
    const char *found = def ? def : "";
    int in_section = 0;
    FILE *f = file ? fopen(file, "r") : NULL;
    if (size <= 0)
        return 0;
    if (f != NULL && section != NULL && key != NULL) {
        while (fgets(line, sizeof line, f)) {
            char copy[LINE_MAX_CHARS];
            strcpy(copy, line);
            if (is_section(copy, NULL)) {
                strcpy(copy, line);
                in_section = is_section(copy, section);
            } else if (in_section && is_key(line, key, &value)) {
                found = value;
                break;
            }
        }
    }
    strncpy(buffer, found, (size_t)size - 1);
    buffer[size - 1] = 0;
    if (f != NULL)
        fclose(f);
    return (int32_t)strlen(buffer);
}

/* Rewrites file with key set in section (value NULL deletes the key, key NULL the section). */
int32_t WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char line[LINE_MAX_CHARS], copy[LINE_MAX_CHARS], *old, *text = NULL;
    size_t len = 0;
    int in_section = 0, done = 0;
    FILE *f, *out = open_memstream(&text, &len);
    if (section == NULL || file == NULL || out == NULL)
        return 0;
    if ((f = fopen(file, "r")) != NULL) {
        while (fgets(line, sizeof line, f)) {
            strcpy(copy, line);
            if (is_section(copy, NULL)) {
                if (in_section && !done && key != NULL && value != NULL) {
                    fprintf(out, "%s=%s\n", key, value);
                    done = 1;
                }
                strcpy(copy, line);
                in_section = is_section(copy, section);
                if (in_section && key == NULL)
                    continue;
            } else if (in_section) {
                strcpy(copy, line);
                if (key == NULL)
                    continue;
                if (is_key(copy, key, &old)) {
                    if (value != NULL && !done)
                        fprintf(out, "%s=%s\n", key, value);
                    done = 1;
                    continue;
                }
            }
            fputs(line, out);
            if (line[0] && line[strlen(line) - 1] != '\n')
                fputc('\n', out);
        }
        fclose(f);
    }
    if (!done && key != NULL && value != NULL) {
        if (!in_section)
            fprintf(out, "[%s]\n", section);
        fprintf(out, "%s=%s\n", key, value);
    }
    fclose(out);
    if ((f = fopen(file, "w")) == NULL) {
        free(text);
        return 0;
    }
    fwrite(text, 1, len, f);
    fclose(f);
    free(text);
    return 1;
}

/* Paths have no short form here: the long path is the short one (UTF-16, as the program passes it). */
int32_t GetShortPathName(const uint16_t *path, uint16_t *shortPath, int32_t size)
{
    int32_t n = 0;
    while (path[n])
        n++;
    if (shortPath == NULL || size <= n)
        return n + 1;
    memcpy(shortPath, path, (size_t)(n + 1) * sizeof(uint16_t));
    return n;
}
