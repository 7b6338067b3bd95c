/* Stands in for Windows' ACM (Msacm32.dll): the calls NAudio's Mp3FileReader makes, decoded by libmpg123. */
#include <stdint.h>
#include <stdlib.h>
#include <mpg123.h>

#pragma pack(push, 2)
typedef struct { uint16_t tag, channels; uint32_t rate, avgBytesPerSec; uint16_t blockAlign, bits, cbSize; } Format;
#pragma pack(pop)
typedef struct {
	uint32_t cbStruct, fdwStatus; void *dwUser;
	unsigned char *pbSrc; uint32_t cbSrcLength, cbSrcLengthUsed; void *dwSrcUser;
	unsigned char *pbDst; uint32_t cbDstLength, cbDstLengthUsed;
} Header;
typedef struct { mpg123_handle *mh; uint64_t srcBytesPerSec, dstBytesPerSec; } Stream;

/* 16-bit PCM of the source's rate and channels */
int acmFormatSuggest(void *driver, Format *src, Format *dst, uint32_t size, uint32_t flags)
{
	*dst = (Format){ 1, src->channels, src->rate, src->rate * 2 * src->channels, 2 * src->channels, 16, 0 };
	return 0;
}

int acmStreamOpen(Stream **handle, void *driver, Format *src, Format *dst, void *filter, void *callback, void *instance, uint32_t flags)
{
	Stream *s = *handle = malloc(sizeof *s);
	*s = (Stream){ mpg123_new(NULL, NULL), src->avgBytesPerSec, dst->avgBytesPerSec };
	mpg123_format_none(s->mh);
	mpg123_format(s->mh, dst->rate, dst->channels == 1 ? MPG123_MONO : MPG123_STEREO, MPG123_ENC_SIGNED_16);
	return mpg123_open_feed(s->mh);
}

/* flags 0: the destination's size for that many source bytes, with room for two whole frames; 1: back */
int acmStreamSize(Stream *s, uint32_t bytes, uint32_t *out, uint32_t flags)
{
	*out = flags ? bytes * s->srcBytesPerSec / s->dstBytesPerSec : bytes * s->dstBytesPerSec / s->srcBytesPerSec + 2 * 4608;
	return 0;
}

int acmStreamPrepareHeader(Stream *s, Header *h, uint32_t flags) { return 0; }
int acmStreamUnprepareHeader(Stream *s, Header *h, uint32_t flags) { return 0; }

/* The source is fed whole; what the decoder has ready fills the destination. */
int acmStreamConvert(Stream *s, Header *h, uint32_t flags)
{
	size_t done;
	int ret = mpg123_decode(s->mh, h->pbSrc, h->cbSrcLength, h->pbDst, h->cbDstLength, &done);
	h->cbSrcLengthUsed = h->cbSrcLength;
	h->cbDstLengthUsed = done;
	while ((ret == MPG123_NEW_FORMAT || (ret == MPG123_OK && done)) && h->cbDstLengthUsed < h->cbDstLength)
	{
		ret = mpg123_decode(s->mh, NULL, 0, h->pbDst + h->cbDstLengthUsed, h->cbDstLength - h->cbDstLengthUsed, &done);
		h->cbDstLengthUsed += done;
	}
	return ret == MPG123_ERR;
}

int acmStreamReset(Stream *s, uint32_t flags)
{
	return mpg123_open_feed(s->mh);
}

int acmStreamClose(Stream *s, uint32_t flags)
{
	mpg123_delete(s->mh);
	free(s);
	return 0;
}
