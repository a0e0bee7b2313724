/* Shared part of the two stand-in engines (anyshape.c, n64.c), not the real engines: outlines as
   point rings, their boxes and areas, and a shelf packer that puts part boxes on stock pieces. */
#include <math.h>
#include <stdlib.h>
#include <string.h>

#ifndef M_PI
#define M_PI 3.14159265358979323846
#endif

typedef struct { double *p; int n, cap, hole; } Ring;
typedef struct { Ring *r; int nr, cap; double x0, y0, x1, y1; } Shape; /* box of the outer rings */

static void *grow(void *p, int *cap, int need, size_t size)
{
    if (need <= *cap) return p;
    *cap = need * 2 + 8;
    return realloc(p, (size_t)*cap * size);
}

static void shape_init(Shape *s)
{
    memset(s, 0, sizeof *s);
    s->x0 = s->y0 = HUGE_VAL;
    s->x1 = s->y1 = -HUGE_VAL;
}

static void shape_free(Shape *s)
{
    for (int i = 0; i < s->nr; i++) free(s->r[i].p);
    free(s->r);
    shape_init(s);
}

static int shape_ok(const Shape *s) { return s->x1 >= s->x0 && s->y1 >= s->y0; }

static void ring_begin(Shape *s, int hole)
{
    s->r = grow(s->r, &s->cap, s->nr + 1, sizeof(Ring));
    memset(&s->r[s->nr], 0, sizeof(Ring));
    s->r[s->nr++].hole = hole;
}

static void box_add(Shape *s, double x, double y)
{
    if (x < s->x0) s->x0 = x;
    if (x > s->x1) s->x1 = x;
    if (y < s->y0) s->y0 = y;
    if (y > s->y1) s->y1 = y;
}

static void ring_pt(Shape *s, double x, double y)
{
    if (!s->nr) ring_begin(s, 0);
    Ring *r = &s->r[s->nr - 1];
    r->p = grow(r->p, &r->cap, 2 * r->n + 2, sizeof(double));
    r->p[2 * r->n] = x;
    r->p[2 * r->n + 1] = y;
    r->n++;
    if (!r->hole) box_add(s, x, y);
}

/* Arc from (sx,sy) about (cx,cy) through sweep radians (+ = CCW): the start and inner points go
   into the ring (the end point starts the next segment); the box also takes the arc's extremes. */
static void ring_arc(Shape *s, double cx, double cy, double sx, double sy, double sweep)
{
    double r = hypot(sx - cx, sy - cy), a0 = atan2(sy - cy, sx - cx);
    int n = (int)ceil(fabs(sweep) / (M_PI / 72));
    if (n < 1) n = 1;
    ring_pt(s, sx, sy);
    for (int i = 1; i < n; i++) {
        double a = a0 + sweep * i / n;
        ring_pt(s, cx + r * cos(a), cy + r * sin(a));
    }
    if (!s->r[s->nr - 1].hole && sweep != 0)
        for (int k = -8; k <= 8; k++) {
            double t = (k * M_PI / 2 - a0) / sweep;
            if (t > 0 && t < 1) box_add(s, cx + r * cos(k * M_PI / 2), cy + r * sin(k * M_PI / 2));
        }
}

static double ring_area(const Ring *r)
{
    double a = 0;
    for (int i = 0, j = r->n - 1; i < r->n; j = i++)
        a += r->p[2 * j] * r->p[2 * i + 1] - r->p[2 * i] * r->p[2 * j + 1];
    return fabs(a) / 2;
}

/* Outer rings less holes, whatever their winding. */
static double shape_area(const Shape *s)
{
    double a = 0;
    for (int i = 0; i < s->nr; i++) a += s->r[i].hole ? -ring_area(&s->r[i]) : ring_area(&s->r[i]);
    return a;
}

/* Does the segment pass through the inside of the box (Liang-Barsky)? */
static int seg_hits_box(double ax, double ay, double bx, double by, double x0, double y0, double x1, double y1)
{
    double t0 = 0, t1 = 1, p[4] = { ax - bx, bx - ax, ay - by, by - ay }, q[4] = { ax - x0, x1 - ax, ay - y0, y1 - ay };
    for (int k = 0; k < 4; k++) {
        if (p[k] == 0) {
            if (q[k] <= 0) return 0;
        } else {
            double t = q[k] / p[k];
            if (p[k] < 0) { if (t > t0) t0 = t; }
            else if (t < t1) t1 = t;
        }
    }
    return t0 < t1;
}

/* The box lies in the shape when no ring edge passes through it and its centre is inside
   (even-odd over all rings, so holes count as outside). */
static int box_fits(const Shape *s, double x0, double y0, double x1, double y1)
{
    double e = 1e-9 * (1 + fabs(x0) + fabs(y0) + (x1 - x0) + (y1 - y0)), cx = (x0 + x1) / 2, cy = (y0 + y1) / 2;
    int in = 0;
    if (x0 < s->x0 - e || y0 < s->y0 - e || x1 > s->x1 + e || y1 > s->y1 + e) return 0;
    for (int k = 0; k < s->nr; k++) {
        const Ring *r = &s->r[k];
        for (int i = 0, j = r->n - 1; i < r->n; j = i++) {
            double xi = r->p[2 * i], yi = r->p[2 * i + 1], xj = r->p[2 * j], yj = r->p[2 * j + 1];
            if (seg_hits_box(xj, yj, xi, yi, x0 + e, y0 + e, x1 - e, y1 - e)) return 0;
            if ((yi > cy) != (yj > cy) && cx < (xj - xi) * (cy - yi) / (yj - yi) + xi) in = !in;
        }
    }
    return in;
}

/* A stock piece being filled in rows ("shelves"). Work is done in a frame (u along the rows, v
   across) whose origin is the starting corner; ax is the real axis of u, fu/fv flip u and v. */
typedef struct {
    const Shape *s;
    double edge, lo[2], hi[2]; /* real box for placements: the shape box less the edge gap */
    int ax, fu, fv, used;
    double cu, sv, sh;         /* next free u on the shelf, shelf start and height */
} Bin;

static void bin_init(Bin *b, const Shape *s, double edge, int right, int top, int alongY)
{
    memset(b, 0, sizeof *b);
    b->s = s;
    b->edge = edge;
    b->lo[0] = s->x0 + edge; b->lo[1] = s->y0 + edge;
    b->hi[0] = s->x1 - edge; b->hi[1] = s->y1 - edge;
    b->ax = alongY;
    b->fu = alongY ? top : right;
    b->fv = alongY ? right : top;
}

/* Real lower-left corner of a du x dv box at (u,v), and whether it fits in the shape. */
static int bin_fit(const Bin *b, double u, double v, double du, double dv, double *x, double *y)
{
    int a = b->ax, c = 1 - a;
    double r[2];
    r[a] = b->fu ? b->hi[a] - u - du : b->lo[a] + u;
    r[c] = b->fv ? b->hi[c] - v - dv : b->lo[c] + v;
    *x = r[0]; *y = r[1];
    double w = a ? dv : du, h = a ? du : dv;
    return box_fits(b->s, *x - b->edge, *y - b->edge, *x + w + b->edge, *y + h + b->edge);
}

/* Puts a w x h box on the current shelf, or (fresh) on a new shelf above it, scanning in steps. */
static int bin_place(Bin *b, double w, double h, double gap, double step, int fresh, double *x, double *y)
{
    int a = b->ax;
    double du = a ? h : w, dv = a ? w : h, lu = b->hi[a] - b->lo[a], lv = b->hi[1 - a] - b->lo[1 - a];
    double su = fmax(step, lu / 100), sv = fmax(step, lv / 100), e = 1e-9 * (1 + lu + lv);
    double v0 = !fresh ? b->sv : b->used ? b->sv + b->sh + gap : b->sv + sv, v1 = !fresh ? b->sv : lv - dv;
    for (double v = v0; v <= v1 + e; v += sv)
        for (double u = fresh ? 0 : b->cu; u <= lu - du + e; u += su)
            if (bin_fit(b, u, v, du, dv, x, y)) {
                if (fresh) { b->sv = v; b->sh = 0; }
                if (dv > b->sh) b->sh = dv;
                b->cu = u + du + gap;
                b->used = 1;
                return 1;
            }
    return 0;
}

/* May the part turn by 90 degrees, given its angle step? */
static int may_turn(double step)
{
    step = fabs(step);
    return step > 1e-9 && step < 360 && fabs(90 / step - floor(90 / step + 0.5)) < 1e-6;
}

/* Finds a place for a part box, trying the stock pieces in order: current shelf, then a new one;
   turned only if allowed and needed. Answers the piece (-1 if none), the corner and the turn. */
static int place_box(Bin *bins, int nb, double w, double h, int turn, double gap, double step, double *x, double *y, int *rot)
{
    for (int i = 0; i < nb; i++)
        for (int fresh = 0; fresh < 2; fresh++)
            for (int t = 0; t <= turn; t++)
                if (bin_place(&bins[i], t ? h : w, t ? w : h, gap, step, fresh, x, y)) {
                    *rot = t;
                    return i;
                }
    return -1;
}

/* Offset that takes the part's own box (after turning CCW by 90 if rot) to the corner (x,y). */
static void box_offset(const Shape *p, int rot, double x, double y, double *ox, double *oy)
{
    *ox = rot ? x + p->y1 : x - p->x0;
    *oy = rot ? y - p->x0 : y - p->y0;
}

/* Order of placement: larger box area first, ties in the order given. */
static const double *sort_key;
static int by_key(const void *a, const void *b)
{
    int i = *(const int *)a, j = *(const int *)b;
    return sort_key[i] > sort_key[j] ? -1 : sort_key[i] < sort_key[j] ? 1 : i - j;
}
