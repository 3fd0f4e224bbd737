/* Stands in for _ISource30.dll (the ImgSource 3.0 imaging library, Windows only): only
   _IS3ReorderChannels, the one function the library calls (FlipBook.AddFrame(byte[], int)).
   Build: gcc -shared -fPIC -O2 -o bin/libISource30.so ISource30.c */
#include <stdint.h>
#include <string.h>

/* Writes each pixel of pSrc to pDest (pSrc itself when pDest is NULL) with channel i taken from
   source channel pOrder[i], for the first uOrderLength channels; the others are kept.
   Strides are in bytes. Returns 1 on success, 0 on bad arguments. */
int _IS3ReorderChannels(uint8_t *pSrc, uint32_t uWidth, uint32_t uHeight, uint32_t uBytesPerPixel,
                        uint32_t uSrcStride, uint8_t *pDest, uint32_t uDestStride,
                        const uint8_t *pOrder, uint32_t uOrderLength)
{
    uint8_t px[16];
    uint32_t x, y, c;

    if (pSrc == NULL || pOrder == NULL || uBytesPerPixel == 0 || uBytesPerPixel > sizeof(px) ||
        uOrderLength > uBytesPerPixel)
        return 0;
    for (c = 0; c < uOrderLength; c++)
        if (pOrder[c] >= uBytesPerPixel)
            return 0;
    if (pDest == NULL)
    {
        pDest = pSrc;
        uDestStride = uSrcStride;
    }

    for (y = 0; y < uHeight; y++)
    {
        const uint8_t *pIn = pSrc + (size_t)y * uSrcStride;
        uint8_t *pOut = pDest + (size_t)y * uDestStride;
        for (x = 0; x < uWidth; x++, pIn += uBytesPerPixel, pOut += uBytesPerPixel)
        {
            memcpy(px, pIn, uBytesPerPixel);
            for (c = 0; c < uBytesPerPixel; c++)
                pOut[c] = c < uOrderLength ? px[pOrder[c]] : px[c];
        }
    }
    return 1;
}
