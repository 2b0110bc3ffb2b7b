/*
 * Test-run helper: libgdiplus with one lock around each of its calls.
 *
 * libgdiplus is not safe to use from two threads at once: it lays out all text through one
 * pango font map and keeps shared fonts, brushes and images, and Mono's Windows Forms draws
 * through it from every thread that owns a form. The program shows message boxes on its job and
 * tree-loading threads while the window's thread draws, and the finalizer deletes fonts in
 * between, so the heap breaks (pango's "corrupted double-linked list detected", then "double
 * free or corruption" in a finalized Font's pattern or in a region) and the runner aborts or
 * hangs in Mono's crash reporter.
 *
 * tests/run.sh lists libgdiplus's Gdip* functions into NAMES and maps "gdiplus" to this library.
 * Each function here takes the lock, swaps its return address for gdiplus_return and jumps to
 * the real function with the caller's registers and stack as they came; gdiplus_return lets the
 * lock go and returns to the caller. The lock is recursive, for libgdiplus's calls back into
 * the program (stream reads) that call it again.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>

static pthread_mutex_t gdiplus_lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static __thread void *returns[256];
static __thread int depth;

__attribute__((used, visibility("hidden"))) void *gdiplus_enter(void *ret, void **real, const char *name)
{
    if (!*real) *real = dlsym(RTLD_NEXT, name);
    pthread_mutex_lock(&gdiplus_lock);
    returns[depth++] = ret;
    return *real;
}

__attribute__((used, visibility("hidden"))) void *gdiplus_leave(void)
{
    void *ret = returns[--depth];
    pthread_mutex_unlock(&gdiplus_lock);
    return ret;
}

#if defined(__aarch64__)
__asm__(".text\n.balign 4\ngdiplus_return:\n"
    "sub sp, sp, #80\n stp x0, x1, [sp]\n stp q0, q1, [sp, #16]\n stp q2, q3, [sp, #48]\n"
    "bl gdiplus_leave\n mov x9, x0\n"
    "ldp x0, x1, [sp]\n ldp q0, q1, [sp, #16]\n ldp q2, q3, [sp, #48]\n add sp, sp, #80\n"
    "mov x30, x9\n ret\n");
#define LOCKED(name) \
    __attribute__((used)) static void *real_##name; \
    __attribute__((used)) static const char name_##name[] = #name; \
    __asm__(".text\n.globl " #name "\n.type " #name ", %function\n.balign 4\n" #name ":\n hint #34\n" \
        "stp x29, x30, [sp, #-224]!\n mov x29, sp\n" \
        "stp x0, x1, [sp, #16]\n stp x2, x3, [sp, #32]\n stp x4, x5, [sp, #48]\n stp x6, x7, [sp, #64]\n str x8, [sp, #80]\n" \
        "stp q0, q1, [sp, #96]\n stp q2, q3, [sp, #128]\n stp q4, q5, [sp, #160]\n stp q6, q7, [sp, #192]\n" \
        "mov x0, x30\n adrp x1, real_" #name "\n add x1, x1, :lo12:real_" #name "\n" \
        "adrp x2, name_" #name "\n add x2, x2, :lo12:name_" #name "\n bl gdiplus_enter\n mov x16, x0\n" \
        "ldp x0, x1, [sp, #16]\n ldp x2, x3, [sp, #32]\n ldp x4, x5, [sp, #48]\n ldp x6, x7, [sp, #64]\n ldr x8, [sp, #80]\n" \
        "ldp q0, q1, [sp, #96]\n ldp q2, q3, [sp, #128]\n ldp q4, q5, [sp, #160]\n ldp q6, q7, [sp, #192]\n" \
        "ldp x29, x30, [sp], #224\n adr x30, gdiplus_return\n br x16\n");
#elif defined(__x86_64__)
__asm__(".text\ngdiplus_return:\n"
    "sub $8, %rsp\n push %rax\n push %rdx\n sub $40, %rsp\n movdqu %xmm0, (%rsp)\n movdqu %xmm1, 16(%rsp)\n"
    "call gdiplus_leave\n mov %rax, 56(%rsp)\n"
    "movdqu (%rsp), %xmm0\n movdqu 16(%rsp), %xmm1\n add $40, %rsp\n pop %rdx\n pop %rax\n ret\n");
#define LOCKED(name) \
    __attribute__((used)) static void *real_##name; \
    __attribute__((used)) static const char name_##name[] = #name; \
    __asm__(".text\n.globl " #name "\n.type " #name ", @function\n" #name ":\n endbr64\n" \
        "push %rdi\n push %rsi\n push %rdx\n push %rcx\n push %r8\n push %r9\n push %rax\n sub $128, %rsp\n" \
        "movdqu %xmm0, (%rsp)\n movdqu %xmm1, 16(%rsp)\n movdqu %xmm2, 32(%rsp)\n movdqu %xmm3, 48(%rsp)\n" \
        "movdqu %xmm4, 64(%rsp)\n movdqu %xmm5, 80(%rsp)\n movdqu %xmm6, 96(%rsp)\n movdqu %xmm7, 112(%rsp)\n" \
        "mov 184(%rsp), %rdi\n lea real_" #name "(%rip), %rsi\n lea name_" #name "(%rip), %rdx\n call gdiplus_enter\n mov %rax, %r11\n" \
        "movdqu (%rsp), %xmm0\n movdqu 16(%rsp), %xmm1\n movdqu 32(%rsp), %xmm2\n movdqu 48(%rsp), %xmm3\n" \
        "movdqu 64(%rsp), %xmm4\n movdqu 80(%rsp), %xmm5\n movdqu 96(%rsp), %xmm6\n movdqu 112(%rsp), %xmm7\n" \
        "add $128, %rsp\n pop %rax\n pop %r9\n pop %r8\n pop %rcx\n pop %rdx\n pop %rsi\n pop %rdi\n" \
        "lea gdiplus_return(%rip), %r10\n mov %r10, (%rsp)\n jmp *%r11\n");
#endif

#include NAMES
