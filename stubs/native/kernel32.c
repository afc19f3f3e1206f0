/* Stand-in for the Windows kernel32 DLL: private profile (INI file) reading and writing with the
 * Windows rules: section and key names match without regard to case, values are read without
 * surrounding blanks and quotes, a write replaces the key or adds it at the end of its section
 * (adding the section at the end of the file), a NULL value deletes the key, and the file is
 * created when its folder exists. Listing sections or keys (NULL names) is not provided.
 * Mono binds the Ansi exports (names ending in A). */
#include <stdio.h>
#include <strings.h>
#include "winpath.h"

typedef struct
{
    char *text;
    char **lines;
    int count;
} ini_file;

static void ini_load(ini_file *ini, const char *file_name)
{
    char *path = unix_path(file_name), *p;
    FILE *f = fopen(path, "rb");
    long size = 0;

    free(path);
    if (f != NULL && fseek(f, 0, SEEK_END) == 0)
    {
        size = ftell(f);
        fseek(f, 0, SEEK_SET);
    }
    ini->text = malloc(size + 1);
    size = f == NULL ? 0 : (long)fread(ini->text, 1, size, f);
    if (f != NULL)
        fclose(f);
    ini->text[size] = 0;
    ini->lines = malloc((size + 1) * sizeof(char *));
    ini->count = 0;
    for (p = ini->text; *p; )
    {
        char *end = strchr(p, '\n');
        ini->lines[ini->count++] = p;
        if (end == NULL)
            end = p + strlen(p);
        else
            *end++ = 0;
        if (end - p >= 2 && end[-2] == '\r')
            end[-2] = 0;
        p = end;
    }
}

static void ini_free(ini_file *ini)
{
    free(ini->lines);
    free(ini->text);
}

static const char *skip_blanks(const char *s)
{
    while (*s == ' ' || *s == '\t')
        s++;
    return s;
}

static size_t trimmed_length(const char *s, size_t n)
{
    while (n > 0 && (s[n - 1] == ' ' || s[n - 1] == '\t'))
        n--;
    return n;
}

/* 1 if the line is a section header; *match tells whether it names the section. */
static int is_section(const char *line, const char *section, int *match)
{
    const char *s = skip_blanks(line), *end;
    size_t n;

    if (*s != '[' || (end = strchr(s, ']')) == NULL)
        return 0;
    s = skip_blanks(s + 1);
    n = trimmed_length(s, end - s);
    *match = n == strlen(section) && strncasecmp(s, section, n) == 0;
    return 1;
}

/* The value of a "key=value" line for this key, without leading blanks, or NULL. */
static const char *key_value(const char *line, const char *key)
{
    const char *s = skip_blanks(line), *eq = strchr(s, '=');
    size_t n;

    if (eq == NULL)
        return NULL;
    n = trimmed_length(s, eq - s);
    if (n != strlen(key) || strncasecmp(s, key, n) != 0)
        return NULL;
    return skip_blanks(eq + 1);
}

/* The line of the key in the section (or -1) and the section's last non-blank line (or -1). */
static void ini_find(const ini_file *ini, const char *section, const char *key, int *key_line, int *last_line)
{
    int i, in_section = 0;

    *key_line = *last_line = -1;
    for (i = 0; i < ini->count; i++)
    {
        if (is_section(ini->lines[i], section, &in_section))
        {
            if (in_section && *last_line < 0)
                *last_line = i;
            continue;
        }
        if (!in_section)
            continue;
        if (*skip_blanks(ini->lines[i]))
            *last_line = i;
        if (*key_line < 0 && key_value(ini->lines[i], key) != NULL)
            *key_line = i;
    }
}

unsigned int GetPrivateProfileStringA(const char *section, const char *key, const char *default_value,
                                      char *buffer, unsigned int size, const char *file_name)
{
    ini_file ini = { NULL, NULL, 0 };
    const char *value = default_value == NULL ? "" : default_value;
    size_t n;
    int key_line = -1, last_line;

    if (buffer == NULL || size == 0)
        return 0;
    if (section != NULL && key != NULL && file_name != NULL)
    {
        ini_load(&ini, file_name);
        ini_find(&ini, section, key, &key_line, &last_line);
    }
    if (key_line >= 0)
        value = key_value(ini.lines[key_line], key);
    n = trimmed_length(value, strlen(value));
    if (key_line >= 0 && n >= 2 && (value[0] == '"' || value[0] == '\'') && value[n - 1] == value[0])
    {
        value++;
        n -= 2;
    }
    if (n > size - 1)
        n = size - 1;
    memcpy(buffer, value, n);
    buffer[n] = 0;
    if (ini.text != NULL)
        ini_free(&ini);
    return (unsigned int)n;
}

int WritePrivateProfileStringA(const char *section, const char *key, const char *value, const char *file_name)
{
    ini_file ini;
    int key_line, last_line, i;
    char *path;
    FILE *f;

    if (section == NULL || key == NULL || file_name == NULL)
        return 0;
    ini_load(&ini, file_name);
    ini_find(&ini, section, key, &key_line, &last_line);
    path = unix_path(file_name);
    f = fopen(path, "wb");
    free(path);
    if (f == NULL)
    {
        ini_free(&ini);
        return 0;
    }
    for (i = 0; i < ini.count; i++)
    {
        if (i != key_line)
            fprintf(f, "%s\r\n", ini.lines[i]);
        else if (value != NULL)
            fprintf(f, "%s=%s\r\n", key, value);
        if (i == last_line && key_line < 0 && value != NULL)
            fprintf(f, "%s=%s\r\n", key, value);
    }
    if (last_line < 0 && value != NULL)
        fprintf(f, "[%s]\r\n%s=%s\r\n", section, key, value);
    fclose(f);
    ini_free(&ini);
    return 1;
}
