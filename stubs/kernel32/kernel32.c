/*
 * Stand-in for Windows' kernel32.dll under Mono, which has no GetEnabledXStateFeatures: only that
 * function, which Avx.cs asks for the processor state features that the OS enables.
 * On x86 this is XCR0 (cpuid leaf 1 shows OSXSAVE, then xgetbv); elsewhere 0.
 */
#include <stdint.h>
#if defined(__x86_64__) || defined(__i386__)
#include <cpuid.h>
#endif

uint64_t GetEnabledXStateFeatures(void)
{
#if defined(__x86_64__) || defined(__i386__)
    unsigned int eax, ebx, ecx, edx, low, high;
    if (!__get_cpuid(1, &eax, &ebx, &ecx, &edx) || !(ecx & (1u << 27)))
        return 0;
    __asm__ volatile("xgetbv" : "=a"(low), "=d"(high) : "c"(0));
    return ((uint64_t)high << 32) | low;
#else
    return 0;
#endif
}
