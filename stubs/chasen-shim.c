/*
 * chasen-shim.c - stand-in for the Windows chasen.dll that this project's
 * ChasenLibrary/ChasenByDll.cs calls through [DllImport("chasen.dll")], for the
 * Mono/Debian port. It wraps Debian's libchasen (UTF-8 dictionary) and speaks
 * CP932 (Shift_JIS) to the caller, as the Windows DLL did.
 *
 * Build (from /work/main):  gcc -shared -fPIC -o chasen.dll stubs/chasen-shim.c -lchasen
 * The output is an ELF shared object named chasen.dll; put it next to the
 * assembly that holds the DllImport (ChasenLibrary.dll).
 */
#include <errno.h>
#include <iconv.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <chasen.h>

/* Converts the zero-terminated string in from one encoding to another into a new
 * malloc'ed zero-terminated string. Bytes that cannot be converted are dropped. */
static char *convert(const char *in, const char *to, const char *from)
{
    iconv_t cd = iconv_open(to, from);
    size_t inleft = strlen(in), size = inleft * 2 + 16, outleft = size - 1;
    char *src = (char *)in, *out = malloc(size), *dst = out;

    if (cd == (iconv_t)-1 || out == NULL) {
        free(out);
        return NULL;
    }
    while (inleft > 0 && iconv(cd, &src, &inleft, &dst, &outleft) == (size_t)-1) {
        if (errno == E2BIG) {
            size_t used = dst - out;
            char *bigger = realloc(out, size * 2);
            if (bigger == NULL)
                break;
            out = bigger;
            dst = out + used;
            outleft += size;
            size *= 2;
        } else {            /* EILSEQ or EINVAL: drop one byte and go on */
            src++;
            inleft--;
        }
    }
    iconv(cd, NULL, NULL, &dst, &outleft);
    *dst = '\0';
    iconv_close(cd);
    return out;
}

/* argv has argc entries and no terminating NULL. The converted copies are kept
 * for the life of the process, because libchasen may keep pointers into them. */
void set_argument_parameters(int argc, char **argv)
{
    char **args = calloc(argc + 1, sizeof(char *));
    int i;

    if (args == NULL)
        return;
    for (i = 0; i < argc; i++)
        args[i] = convert(argv[i], "UTF-8", "CP932");
    chasen_getopt_argv(args, stderr);
}

/* Analyses one CP932 string and returns chasen's output in CP932. The returned
 * buffer belongs to this library and is freed on the next call. */
char *analyze(char *str)
{
    static char *result = NULL;
    char *utf8 = convert(str, "UTF-8", "CP932");

    free(result);
    result = NULL;
    if (utf8 != NULL) {
        char *out = chasen_sparse_tostr(utf8);
        result = convert(out != NULL ? out : "", "CP932", "UTF-8");
        free(utf8);
    }
    return result;
}
