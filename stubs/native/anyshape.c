/* Small stand-in for the outside AnyShape nesting engine ("anyshape_dll.dll"), written from the C#
   callers in 002 (AnyShapeExchange.cs, DataLoader.cs, ResultExtractor.cs); not the real engine.
   It puts each part's bounding box on the stock pieces in rows (shelf.h), keeping the cutter
   diameter between parts; the stock outline it gets is already inset by the margin. */
#include <stdint.h>
#include "shelf.h"

typedef struct { double x, y, cx, cy; int arc, dir; } Vtx;  /* vertex k and the arc of segment k */
typedef struct { int type, n; double cx, cy, r; Vtx *v; } Loop; /* type 1 = circle */
typedef struct {
    Loop outer, *holes;
    int nh, set, bin, rot;
    double step, x, y;
    intptr_t ud;
    Shape s;
} Piece;

typedef struct {
    Piece *stock, *part;
    int ns, np, corner, dir, *used, nu; /* used: stock pieces holding parts, in order */
    double res, gap;
    volatile int stop;
} Any;

static void loop_free(Loop *l) { free(l->v); memset(l, 0, sizeof *l); }

static void pieces_free(Piece **p, int *n)
{
    for (int i = 0; i < *n; i++) {
        loop_free(&(*p)[i].outer);
        for (int k = 0; k < (*p)[i].nh; k++) loop_free(&(*p)[i].holes[k]);
        free((*p)[i].holes);
        shape_free(&(*p)[i].s);
    }
    free(*p);
    *p = NULL;
    *n = 0;
}

static void pieces_new(Piece **p, int *n, int count)
{
    pieces_free(p, n);
    *p = calloc(count > 0 ? count : 1, sizeof(Piece));
    *n = count > 0 ? count : 0;
    for (int i = 0; i < *n; i++) shape_init(&(*p)[i].s);
}

static void loop_set(Loop *l, int type, int n, double cx, double cy, double r)
{
    loop_free(l);
    l->type = type; l->n = n > 0 ? n : 0; l->cx = cx; l->cy = cy; l->r = r;
    l->v = calloc(l->n + 1, sizeof(Vtx));
}

static Piece *piece_set(Piece *p, int n, int i, int type, int nv, double cx, double cy, double r, int nh, intptr_t ud)
{
    if (i < 0 || i >= n) return NULL;
    Piece *q = &p[i];
    loop_set(&q->outer, type, nv, cx, cy, r);
    for (int k = 0; k < q->nh; k++) loop_free(&q->holes[k]);
    free(q->holes);
    q->nh = nh > 0 ? nh : 0;
    q->holes = calloc(q->nh + 1, sizeof(Loop));
    q->ud = ud;
    q->set = 1;
    return q;
}

static Loop *loop_of(Piece *p, int n, int i, int hole)
{
    if (i < 0 || i >= n) return NULL;
    if (hole < 0) return &p[i].outer;
    return hole < p[i].nh ? &p[i].holes[hole] : NULL;
}

static void set_vertex(Loop *l, int k, double x, double y)
{
    if (l && k >= 0 && k < l->n) { l->v[k].x = x; l->v[k].y = y; }
}

static void set_arc(Loop *l, int k, double cx, double cy, int dir)
{
    if (l && k >= 0 && k < l->n) { l->v[k].arc = 1; l->v[k].cx = cx; l->v[k].cy = cy; l->v[k].dir = dir; }
}

static void loop_ring(Shape *s, const Loop *l, int hole)
{
    if (l->type != 1 && l->n < 1) return;
    ring_begin(s, hole);
    if (l->type == 1) {
        ring_arc(s, l->cx, l->cy, l->cx + l->r, l->cy, 2 * M_PI);
        return;
    }
    for (int k = 0; k < l->n; k++) {
        const Vtx *a = &l->v[k], *b = &l->v[(k + 1) % l->n];
        if (!a->arc) {
            ring_pt(s, a->x, a->y);
            continue;
        }
        double sw = atan2(b->y - a->cy, b->x - a->cx) - atan2(a->y - a->cy, a->x - a->cx);
        if (a->dir == 0) while (sw <= 1e-12) sw += 2 * M_PI;
        else while (sw >= -1e-12) sw -= 2 * M_PI;
        ring_arc(s, a->cx, a->cy, a->x, a->y, sw);
    }
}

static void piece_shape(Piece *p)
{
    shape_free(&p->s);
    loop_ring(&p->s, &p->outer, 0);
    for (int k = 0; k < p->nh; k++) loop_ring(&p->s, &p->holes[k], 1);
}

#define H ((Any *)h)

void *init_anyshape_obj(void)
{
    Any *a = calloc(1, sizeof(Any));
    a->res = 1e-3;
    return a;
}

int set_Identification(int key) { (void)key; return 1; }
int set_RandomSeed(void *h, int v) { (void)h; (void)v; return 1; }
int set_OptimizationLevel(void *h, int v) { (void)h; (void)v; return 1; }
int set_CutterType(void *h, int v) { (void)h; (void)v; return 1; }
int set_Resolution(void *h, double v) { if (v > 0) H->res = v; return 1; }
int set_CutterDiameter(void *h, double v) { if (v >= 0) H->gap = v; return 1; }
int set_OptimizationStartingCorner(void *h, int v) { H->corner = v; return 1; }
int set_OptimizationStartingDirection(void *h, int v) { H->dir = v; return 1; }

int set_NumberOfStockPieces(void *h, int n) { pieces_new(&H->stock, &H->ns, n); return 1; }
int set_NumberOfParts(void *h, int n) { pieces_new(&H->part, &H->np, n); return 1; }

int SetStock(void *h, int i, int type, int nv, double cx, double cy, double r, int nh, double trim, int prio, intptr_t ud)
{
    (void)trim; (void)prio;
    return piece_set(H->stock, H->ns, i, type, nv, cx, cy, r, nh, ud) != NULL;
}

int SetStockVertex(void *h, int i, int k, double x, double y, intptr_t ud)
{
    (void)ud; set_vertex(loop_of(H->stock, H->ns, i, -1), k, x, y); return 1;
}

int SetStockArc(void *h, int i, int k, double cx, double cy, int dir, intptr_t ud)
{
    (void)ud; set_arc(loop_of(H->stock, H->ns, i, -1), k, cx, cy, dir); return 1;
}

int SetStockHole(void *h, int i, int hole, int type, int nv, double cx, double cy, double r, double trim, intptr_t ud)
{
    (void)trim; (void)ud;
    Loop *l = loop_of(H->stock, H->ns, i, hole);
    if (l) loop_set(l, type, nv, cx, cy, r);
    return 1;
}

int SetStockHoleVertex(void *h, int i, int hole, int k, double x, double y, intptr_t ud)
{
    (void)ud; set_vertex(loop_of(H->stock, H->ns, i, hole), k, x, y); return 1;
}

int SetStockHoleArc(void *h, int i, int hole, int k, double cx, double cy, int dir, intptr_t ud)
{
    (void)ud; set_arc(loop_of(H->stock, H->ns, i, hole), k, cx, cy, dir); return 1;
}

int SetPart(void *h, int i, int type, int nv, double cx, double cy, double r, int nh, double rotStep,
            double rcx, double rcy, int allowFace, int prio, intptr_t ud)
{
    (void)rcx; (void)rcy; (void)allowFace; (void)prio;
    Piece *p = piece_set(H->part, H->np, i, type, nv, cx, cy, r, nh, ud);
    if (p) p->step = rotStep;
    return p != NULL;
}

int SetPartVertex(void *h, int i, int k, double x, double y, intptr_t ud)
{
    (void)ud; set_vertex(loop_of(H->part, H->np, i, -1), k, x, y); return 1;
}

int SetPartArc(void *h, int i, int k, double cx, double cy, int dir, intptr_t ud)
{
    (void)ud; set_arc(loop_of(H->part, H->np, i, -1), k, cx, cy, dir); return 1;
}

int SetPartHole(void *h, int i, int hole, int type, int nv, double cx, double cy, double r, int allowFill, intptr_t ud)
{
    (void)allowFill; (void)ud;
    Loop *l = loop_of(H->part, H->np, i, hole);
    if (l) loop_set(l, type, nv, cx, cy, r);
    return 1;
}

int SetPartHoleVertex(void *h, int i, int hole, int k, double x, double y, intptr_t ud)
{
    (void)ud; set_vertex(loop_of(H->part, H->np, i, hole), k, x, y); return 1;
}

int SetPartHoleArc(void *h, int i, int hole, int k, double cx, double cy, int dir, intptr_t ud)
{
    (void)ud; set_arc(loop_of(H->part, H->np, i, hole), k, cx, cy, dir); return 1;
}

int Stop(void *h) { H->stop = 1; return 1; }

/* Blocking run: places the parts, calls onProgress after each one, answers through onFinish (the
   results are readable there), then forgets the inputs. */
int Start(void *h, void (*onProgress)(void), void (*onFinish)(void))
{
    Any *a = H;
    /* corner codes: 0 upper left, 1 lower left, 2 upper right, 3 lower right */
    int right = a->corner >= 2, top = a->corner == 0 || a->corner == 2;
    Bin *bins = calloc(a->ns + 1, sizeof(Bin));
    int *order = calloc(a->np + 1, sizeof(int));
    double *key = calloc(a->np + 1, sizeof(double));
    a->stop = 0;
    for (int i = 0; i < a->ns; i++) {
        Piece *s = &a->stock[i];
        if (s->set) piece_shape(s);
        bin_init(&bins[i], &s->s, 0, right, top, a->dir == 1);
    }
    for (int i = 0; i < a->np; i++) {
        Piece *p = &a->part[i];
        p->bin = -1;
        if (p->set) piece_shape(p);
        order[i] = i;
        key[i] = shape_ok(&p->s) ? (p->s.x1 - p->s.x0) * (p->s.y1 - p->s.y0) : -1;
    }
    sort_key = key;
    qsort(order, a->np, sizeof(int), by_key);
    for (int n = 0; n < a->np && !a->stop; n++) {
        Piece *p = &a->part[order[n]];
        double x, y;
        if (shape_ok(&p->s)) {
            p->bin = place_box(bins, a->ns, p->s.x1 - p->s.x0, p->s.y1 - p->s.y0, may_turn(p->step), a->gap, a->res, &x, &y, &p->rot);
            if (p->bin >= 0) box_offset(&p->s, p->rot, x, y, &p->x, &p->y);
        }
        if (onProgress) onProgress();
    }
    a->used = calloc(a->ns + 1, sizeof(int));
    for (int s = 0; s < a->ns; s++)
        if (bins[s].used) a->used[a->nu++] = s;
    if (onFinish) onFinish();
    free(bins); free(order); free(key); free(a->used);
    a->used = NULL;
    a->nu = 0;
    pieces_free(&a->stock, &a->ns);
    pieces_free(&a->part, &a->np);
    return 1;
}

static int used_stock(Any *a, int i) { return i >= 0 && i < a->nu ? a->used[i] : -1; }

int get_TotalNumberOfUtilizedStock(void *h, int *n) { *n = H->nu; return 1; }

int NumberOfUtilizedParts(void *h, int i, int *n, int *stockIndex, intptr_t *stockUD)
{
    int s = used_stock(H, i);
    *n = 0; *stockIndex = s; *stockUD = s >= 0 ? H->stock[s].ud : 0;
    for (int p = 0; p < H->np && s >= 0; p++) *n += H->part[p].bin == s;
    return s >= 0;
}

int GetUtilizedPart(void *h, int i, int j, int *type, int *nv, double *cx, double *cy, double *r, double *rot,
                    int *face, int *nh, double *ox, double *oy, int *stockIndex, int *partIndex, intptr_t *stockUD, intptr_t *partUD)
{
    int s = used_stock(H, i), p = 0;
    for (; p < H->np; p++)
        if (s >= 0 && H->part[p].bin == s && j-- == 0) break;
    if (p >= H->np) return 0;
    Piece *q = &H->part[p];
    *type = q->outer.type; *nv = q->outer.n; *cx = q->outer.cx; *cy = q->outer.cy; *r = q->outer.r;
    *rot = q->rot ? 90 : 0; *face = 0; *nh = q->nh; *ox = q->x; *oy = q->y;
    *stockIndex = s; *partIndex = p; *stockUD = H->stock[s].ud; *partUD = q->ud;
    return 1;
}

/* Fraction of the stock piece's area covered by its parts. */
int AreaCovered(void *h, int i, double *covered, int *stockIndex, intptr_t *stockUD)
{
    int s = used_stock(H, i);
    double parts = 0, stock = s >= 0 ? shape_area(&H->stock[s].s) : 0;
    for (int p = 0; p < H->np && s >= 0; p++)
        if (H->part[p].bin == s) parts += shape_area(&H->part[p].s);
    *covered = stock > 0 ? parts / stock : 0;
    *stockIndex = s; *stockUD = s >= 0 ? H->stock[s].ud : 0;
    return s >= 0;
}
