/*
 * Stand-in for the Windows gdi32.dll calls that the designer's GdiPlus class makes (SetROP2,
 * CreatePen, DeleteObject, SelectObject, Rectangle, Polyline, GetStockObject). Under Mono,
 * Graphics.GetHdc hands out libgdiplus's GpGraphics pointer, so the pen and the shapes are drawn on
 * it with libgdiplus itself, already loaded in the process. R2_XORPEN is drawn with cairo's
 * DIFFERENCE operator on the cairo context that heads libgdiplus's graphics: with the white pen the
 * designer uses, that inverts the pixels as XOR does, and drawing twice restores them.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdlib.h>

typedef struct { int x, y; } POINT;
typedef struct { int isPen; void *gpPen; } Object;

typedef int (*CreatePen1Fn)(unsigned int argb, float width, int unit, void **pen);
typedef int (*SetDashFn)(void *pen, int style);
typedef int (*DeletePenFn)(void *pen);
typedef int (*DrawRectFn)(void *graphics, void *pen, int x, int y, int width, int height);
typedef int (*DrawLinesFn)(void *graphics, void *pen, const POINT *points, int count);
typedef int (*ReleaseDCFn)(void *graphics, void *hdc);
typedef int (*GetDCFn)(void *graphics, void **hdc);
typedef int (*GetOperatorFn)(void *cairo);
typedef void (*SetOperatorFn)(void *cairo, int op);

/* The start of libgdiplus's graphics: its back end, then its cairo context. */
typedef struct { int backend; void *cairo; } GraphicsHead;

enum { UnitPixel = 2, PS_SOLID = 0, NULL_BRUSH = 5, R2_XORPEN = 7, CAIRO_OPERATOR_DIFFERENCE = 23 };

static Object nullBrush = { 0, NULL };
static Object *selectedPen;
static Object *selectedBrush;
static int drawMode;
static int savedOperator;

static void *gdiplus(const char *name)
{
    return dlsym(RTLD_DEFAULT, name);
}

/* Returns the mode that was set before. */
int SetROP2(void *hdc, int mode)
{
    int old = drawMode;
    (void)hdc;
    drawMode = mode;
    return old;
}

/* PS_DASH..PS_DASHDOTDOT (1..4) are GDI+'s DashStyleDash..DashStyleDashDotDot (1..4). */
void *CreatePen(int style, int width, int colorref)
{
    Object *pen = calloc(1, sizeof(Object));
    unsigned int argb = 0xFF000000u | ((colorref & 0xFF) << 16) | (colorref & 0xFF00) | ((colorref >> 16) & 0xFF);
    pen->isPen = 1;
    ((CreatePen1Fn)gdiplus("GdipCreatePen1"))(argb, (float)(width > 0 ? width : 1), UnitPixel, &pen->gpPen);
    if (style > PS_SOLID && style <= 4)
        ((SetDashFn)gdiplus("GdipSetPenDashStyle"))(pen->gpPen, style);
    return pen;
}

int DeleteObject(void *handle)
{
    Object *object = handle;
    if (object == NULL || !object->isPen)
        return 0;
    if (selectedPen == object)
        selectedPen = NULL;
    ((DeletePenFn)gdiplus("GdipDeletePen"))(object->gpPen);
    free(object);
    return 1;
}

void *GetStockObject(int kind)
{
    return kind == NULL_BRUSH ? &nullBrush : NULL;
}

/* Returns the object of the same kind that was selected before; selecting nothing changes nothing. */
void *SelectObject(void *hdc, void *handle)
{
    Object *object = handle, *old;
    (void)hdc;
    if (object == NULL)
        return NULL;
    if (object->isPen) {
        old = selectedPen;
        selectedPen = object;
    } else {
        old = selectedBrush;
        selectedBrush = object;
    }
    return old;
}

/*
 * While its device context is handed out, libgdiplus refuses to draw on the graphics: it is given
 * back for the drawing and taken out again, as the caller still holds it.
 */
static void *beginDrawing(void *hdc)
{
    void *cairo = ((GraphicsHead *)hdc)->cairo;
    ((ReleaseDCFn)gdiplus("GdipReleaseDC"))(hdc, hdc);
    savedOperator = ((GetOperatorFn)gdiplus("cairo_get_operator"))(cairo);
    if (drawMode == R2_XORPEN)
        ((SetOperatorFn)gdiplus("cairo_set_operator"))(cairo, CAIRO_OPERATOR_DIFFERENCE);
    return hdc;
}

static void endDrawing(void *hdc)
{
    void *again;
    ((SetOperatorFn)gdiplus("cairo_set_operator"))(((GraphicsHead *)hdc)->cairo, savedOperator);
    ((GetDCFn)gdiplus("GdipGetDC"))(hdc, &again);
}

/* Only the outline: the designer selects the null brush. */
void Rectangle(void *hdc, int x1, int y1, int x2, int y2)
{
    if (selectedPen == NULL)
        return;
    ((DrawRectFn)gdiplus("GdipDrawRectangleI"))(beginDrawing(hdc), selectedPen->gpPen, x1, y1, x2 - x1, y2 - y1);
    endDrawing(hdc);
}

int Polyline(void *hdc, const POINT *points, int count)
{
    int status;
    if (selectedPen == NULL || count < 2)
        return 0;
    status = ((DrawLinesFn)gdiplus("GdipDrawLinesI"))(beginDrawing(hdc), selectedPen->gpPen, points, count);
    endDrawing(hdc);
    return status == 0;
}
