/*
 * Stand-in for Windows CE's coredll.dll: the font and ClearType calls of MiriTo's ContainerForm
 * (FontHelper, ClearType). Part of the coredll stand-in built from this folder.
 *   AddFontResource       adds a font file to this process's fonts through fontconfig, which
 *                         libgdiplus (Mono's drawing) looks faces up in; fontconfig is loaded at
 *                         run time, as libgdiplus has it anyway. Answers the number of fonts added
 *                         (0 when the file is not a font).
 *   SystemParametersInfo  SPI_SETFONTSMOOTHING only: the setting is kept in
 *                         $STUBS_STATE_DIR/fontsmoothing ("1" on, "0" off). libgdiplus draws text
 *                         smoothed whatever it says.
 * AddFontResource's path comes as 8-bit text (declared without a CharSet); a CE path
 * ("\Windows\Fonts\...") is read with '/' for '\', like MONO_IOMAP does.
 */
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>

#define SPI_SETFONTSMOOTHING 75
#define ERROR_INVALID_PARAMETER 87

int AddFontResource(const char *fileName)
{
    char path[1024];
    size_t n;
    void *fontconfig;
    int (*addFile)(void *, const unsigned char *);
    for (n = 0; fileName[n] != 0 && n + 1 < sizeof(path); n++)
    {
        path[n] = fileName[n] == '\\' ? '/' : fileName[n];
    }
    path[n] = 0;
    fontconfig = dlopen("libfontconfig.so.1", RTLD_NOW);
    if (fontconfig == NULL)
    {
        return 0;
    }
    /* A null configuration is the current one, which libgdiplus uses. */
    addFile = (int (*)(void *, const unsigned char *))dlsym(fontconfig, "FcConfigAppFontAddFile");
    return addFile != NULL && addFile(NULL, (const unsigned char *)path) ? 1 : 0;
}

int SystemParametersInfo(uint32_t action, uint32_t uiParam, void *pvParam, uint32_t winIni)
{
    const char *dir = getenv("STUBS_STATE_DIR");
    char path[512];
    FILE *f;
    (void)pvParam;
    (void)winIni;
    if (action != SPI_SETFONTSMOOTHING)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    if (dir == NULL || *dir == 0)
    {
        dir = "/tmp/stubs-state";
    }
    mkdir(dir, 0777);
    snprintf(path, sizeof(path), "%s/fontsmoothing", dir);
    f = fopen(path, "w");
    if (f != NULL)
    {
        fprintf(f, "%d\n", uiParam != 0);
        fclose(f);
    }
    return 1;
}
