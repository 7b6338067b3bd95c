/* Stands in for Windows' user32.dll: one window, whose style and rectangle it keeps; it prints each call. */
#include <stdio.h>
#include <stdint.h>

static intptr_t style = 0xCF0000;
static int rect[4];

void *GetForegroundWindow(void)
{
	puts("user32: GetForegroundWindow");
	fflush(stdout);
	return (void *)1;
}

intptr_t SetWindowLong(void *hwnd, int index, int value)
{
	intptr_t old = style;
	if (index == -16) /* GWL_STYLE */
		style = value;
	printf("user32: SetWindowLong(%p, %d, 0x%x): style 0x%lx\n", hwnd, index, value, (long)style);
	fflush(stdout);
	return old;
}

int SetWindowPos(void *hwnd, int after, int x, int y, int cx, int cy, unsigned flags)
{
	rect[0] = x, rect[1] = y, rect[2] = x + cx, rect[3] = y + cy;
	printf("user32: SetWindowPos(%p, %d, %d, %d, %d, %d, 0x%x)\n", hwnd, after, x, y, cx, cy, flags);
	fflush(stdout);
	return 1;
}

intptr_t GetWindowLong(void *hwnd, int index)
{
	return style;
}

int GetWindowRect(void *hwnd, int *r)
{
	for (int i = 0; i < 4; i++)
		r[i] = rect[i];
	return 1;
}
