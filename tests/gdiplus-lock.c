/*
 * Test-run helper: libgdiplus with one lock around its text calls.
 *
 * libgdiplus lays out and measures all text through one pango font map that every thread
 * shares, and pango's caches are not thread-safe. The program shows message boxes on its job
 * and tree-loading threads while the window's thread draws, so two threads lay out text at once:
 * pango's cache lists break ("corrupted double-linked list detected"), the heap with them, and a
 * later free (a Font's pattern in the finalizer, at the end of the run) aborts the runner.
 * tests/run.sh builds this library and maps "gdiplus" to it; each call below holds the lock
 * while it is inside libgdiplus, and every other call goes straight to libgdiplus (linked below
 * this library).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>

static pthread_mutex_t text_lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;

#define LOCKED(name, params, args) \
    int name params \
    { \
        static int (*real) params; \
        if (!real) real = dlsym(RTLD_NEXT, #name); \
        pthread_mutex_lock(&text_lock); \
        int status = real args; \
        pthread_mutex_unlock(&text_lock); \
        return status; \
    }

typedef void *P;

LOCKED(GdipDrawString, (P graphics, P text, int length, P font, P rect, P format, P brush), (graphics, text, length, font, rect, format, brush))
LOCKED(GdipMeasureString, (P graphics, P text, int length, P font, P rect, P format, P box, P chars, P lines), (graphics, text, length, font, rect, format, box, chars, lines))
LOCKED(GdipMeasureCharacterRanges, (P graphics, P text, int length, P font, P rect, P format, int count, P regions), (graphics, text, length, font, rect, format, count, regions))
LOCKED(GdipAddPathString, (P path, P text, int length, P family, int style, float size, P rect, P format), (path, text, length, family, style, size, rect, format))
LOCKED(GdipAddPathStringI, (P path, P text, int length, P family, int style, float size, P rect, P format), (path, text, length, family, style, size, rect, format))
LOCKED(GdipGetEmHeight, (P family, int style, P value), (family, style, value))
LOCKED(GdipGetCellAscent, (P family, int style, P value), (family, style, value))
LOCKED(GdipGetCellDescent, (P family, int style, P value), (family, style, value))
LOCKED(GdipGetLineSpacing, (P family, int style, P value), (family, style, value))
LOCKED(GdipGetFontHeight, (P font, P graphics, P height), (font, graphics, height))
LOCKED(GdipGetFontHeightGivenDPI, (P font, float dpi, P height), (font, dpi, height))
