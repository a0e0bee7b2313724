/* Small stand-in for the outside NestLib nesting engine ("n64dll.dll"), written from the C# callers
   in 009 (NestLibAdapter.cs, DataLoader.cs, ResultSummarizer.cs, NestLibApi.cs); not the real
   engine. It asks for each part and sheet outline through the geometry callbacks, puts each part's
   bounding box on the sheets in rows (shelf.h) with the clearance between parts and edge+clearance
   from the sheet border, and reports every filled sheet through the sheet-result callback.
   Also answers the "ucrtbase.dll" setlocale import (n64_setlocale): the locale is always "C". */
#include <stdio.h>
#include "shelf.h"

typedef int (*ErrCB)(int id, int type, int whom, const char *msg);
typedef int (*GeomCB)(const char *name, ErrCB err);
typedef int (*ProgCB)(int progress, const char *text);
typedef int (*SheetCB)(int copies);
typedef int (*OrderCB)(int sheetTypes, int sheets);

enum { PROGRESS_NG = 1, HOLE_PROFILE = 2, CORNER_LOWER_RIGHT = 2, CORNER_UPPER_RIGHT = 3, CORNER_UPPER_LEFT = 4, Y_DIRN = 89 };

typedef struct { char name[64]; int qty, corner, dirn; double step, edge; Shape s; } Item;
typedef struct { int type, bin, rot; double x, y; } Placed;

static ErrCB errCB;
static GeomCB partCB, sheetCB;
static ProgCB progCB;
static SheetCB resultCB;
static OrderCB orderCB;
static double clearance, resolution = 1;
static volatile int stopFlag;

static Item *parts, *sheets;
static int np, ns, capP, capS;
static Shape *cur;                 /* outline being received through NDwg* */
static Placed *placed;
static int nplaced, *binSheet, repBin, *repTypes, nrep; /* sheet of each stock piece; the piece being reported and its part types */

const char *n64_setlocale(int category, const char *locale) { (void)category; (void)locale; return "C"; }

static void items_clear(Item **it, int *n)
{
    for (int i = 0; i < *n; i++) shape_free(&(*it)[i].s);
    *n = 0;
}

static Item *item_add(Item **it, int *n, int *cap, const char *name, int qty)
{
    *it = grow(*it, cap, *n + 1, sizeof(Item));
    Item *t = &(*it)[(*n)++];
    memset(t, 0, sizeof *t);
    snprintf(t->name, sizeof t->name, "%s", name ? name : "");
    t->qty = qty;
    shape_init(&t->s);
    return t;
}

int NOpenNestLib(const char *tempDir, int createTemp, ErrCB err) { (void)tempDir; (void)createTemp; errCB = err; return 1; }
int NCloseNestLib(void) { items_clear(&parts, &np); items_clear(&sheets, &ns); return 1; }

int NStartSettingCallBacks(void) { return 1; }
int NSetErrorHandlerCB(ErrCB cb) { errCB = cb; return 1; }
int NSetNewPartGeomHandleCB(GeomCB cb) { partCB = cb; return 1; }
int NSetNewSheetGeomHandleCB(GeomCB cb) { sheetCB = cb; return 1; }
int NSetProgressFunctionCB(ProgCB cb) { progCB = cb; return 1; }
int NSetNestedSheetResultCB(SheetCB cb) { resultCB = cb; return 1; }
int NSetNestedOrderResultCB(OrderCB cb) { orderCB = cb; return 1; }
int NEndSettingCallBacks(void) { return 1; }

int NStartSetParams(void) { return 1; }
int NSetDLLEnableKey(const char *key) { (void)key; return 1; }
int NSetPartSeqMethod(int method) { (void)method; return 1; }
int NSetResolution(double r) { if (r > 0) resolution = r; return 1; }
int NSetClearance(double c) { clearance = c > 0 ? c : 0; return 1; }
int NSetDisableCornerCorrectionInOffset(int v) { (void)v; return 1; }
int NSetFitPartInPart(int mode, int same) { (void)mode; (void)same; return 1; }
int NSetExactDistance(int v) { (void)v; return 1; }
int NSetEnableNextGenAlgorithmSettings(int v) { (void)v; return 1; }
int NSetEnableOptimalNesting(int v, int secs) { (void)v; (void)secs; return 1; }
int NSetNextGenMultiPartMaxTimeLimit(int secs) { (void)secs; return 1; }
int NSetEnableHonourNextGenStepAngle(int v) { (void)v; return 1; }
int NEndSetParam(void) { return 1; }

int NStartNewPartList(void) { items_clear(&parts, &np); return 1; }
int NEndNewPartList(void) { return 1; }

int NAddPartInfo(const char *name, int minQty, int maxQty, int filler, double r1, double r2, double stepDeg,
                 int grain, int priority, int fit, int commonTool, int mirror)
{
    (void)minQty; (void)filler; (void)r1; (void)r2; (void)grain; (void)priority; (void)fit; (void)commonTool; (void)mirror;
    item_add(&parts, &np, &capP, name, maxQty)->step = stepDeg;
    return 1;
}

int NStartNestOrder(void) { items_clear(&sheets, &ns); return 1; }

int NAddSheetInfo(const char *name, int qty, int type, int b1, double d1, double d2, int b2, double d3, double d4,
                  double d5, double d6, int corner, int dirn, int grain, int b3, double edge, int b4, double d7)
{
    (void)type; (void)b1; (void)d1; (void)d2; (void)b2; (void)d3; (void)d4; (void)d5; (void)d6; (void)grain; (void)b3; (void)b4; (void)d7;
    Item *t = item_add(&sheets, &ns, &capS, name, qty);
    t->corner = corner;
    t->dirn = dirn;
    t->edge = edge;
    return 1;
}

/* Outline input, called back by C# from inside the geometry callbacks. */
int NDwgGeomStart(void) { return 1; }
int NDwgProfsStart(int arrange) { (void)arrange; return 1; }
int NDwgClosedProfStart(int type) { if (cur) ring_begin(cur, type == HOLE_PROFILE); return 1; }
int NDwgAddLine(double x1, double y1, double x2, double y2) { (void)x2; (void)y2; if (cur) ring_pt(cur, x1, y1); return 1; }
int NDwgAddArc(double cx, double cy, double sx, double sy, double sweep) { if (cur) ring_arc(cur, cx, cy, sx, sy, sweep); return 1; }
int NDwgAddCircle(double cx, double cy, double r) { if (cur) ring_arc(cur, cx, cy, cx + r, cy, 2 * M_PI); return 1; }
int NDwgClosedProfEnd(void) { return 1; }
int NDwgProfsEnd(void) { return 1; }
int NDwgGeomEnd(void) { return 1; }

static void fetch(Item *t, GeomCB cb)
{
    cur = &t->s;
    if (!cb || cb(t->name, errCB) != 1) shape_free(&t->s);
    cur = NULL;
}

int NStopNesting(int stop) { stopFlag = stop != 0; return 1; }

/* Blocking run over the part list and the sheets of this order; the inputs are forgotten after. */
int NNestOrder(void)
{
    int nb = 0, nc = 0, used = 0, types = 0;
    stopFlag = 0;
    for (int i = 0; i < np; i++) fetch(&parts[i], partCB);
    for (int i = 0; i < ns; i++) {
        fetch(&sheets[i], sheetCB);
        nb += sheets[i].qty > 0 ? sheets[i].qty : 0;
    }
    for (int i = 0; i < np; i++) nc += shape_ok(&parts[i].s) && parts[i].qty > 0 ? parts[i].qty : 0;
    Bin *bins = calloc(nb + 1, sizeof(Bin));
    binSheet = calloc(nb + 1, sizeof(int));
    placed = calloc(nc + 1, sizeof(Placed));
    double *key = calloc(nc + 1, sizeof(double));
    int *order = calloc(nc + 1, sizeof(int));
    nb = 0;
    for (int i = 0; i < ns; i++)
        for (int k = 0; k < sheets[i].qty; k++) {
            Item *t = &sheets[i];
            int c = t->corner;
            binSheet[nb] = i;
            bin_init(&bins[nb++], &t->s, fmax(0, t->edge + clearance), c == CORNER_LOWER_RIGHT || c == CORNER_UPPER_RIGHT,
                     c == CORNER_UPPER_RIGHT || c == CORNER_UPPER_LEFT, t->dirn == Y_DIRN);
        }
    nplaced = 0;
    for (int i = 0; i < np; i++)
        for (int k = 0; shape_ok(&parts[i].s) && k < parts[i].qty; k++) {
            Shape *s = &parts[i].s;
            placed[nplaced].type = i;
            key[nplaced] = (s->x1 - s->x0) * (s->y1 - s->y0);
            order[nplaced] = nplaced;
            nplaced++;
        }
    sort_key = key;
    qsort(order, nplaced, sizeof(int), by_key);
    for (int n = 0; n < nplaced; n++) placed[n].bin = -1;
    for (int n = 0; n < nplaced && !stopFlag; n++) {
        Placed *p = &placed[order[n]];
        Item *t = &parts[p->type];
        double x, y;
        p->bin = place_box(bins, nb, t->s.x1 - t->s.x0, t->s.y1 - t->s.y0, may_turn(t->step), clearance, resolution, &x, &y, &p->rot);
        if (p->bin >= 0) box_offset(&t->s, p->rot, x, y, &p->x, &p->y);
        if (progCB) progCB(PROGRESS_NG, "Nesting");
    }
    for (int i = 0; i < ns; i++) {
        int any = 0;
        for (int b = 0; b < nb; b++) any |= binSheet[b] == i && bins[b].used;
        types += any;
    }
    repTypes = calloc(np + 1, sizeof(int));
    for (repBin = 0; repBin < nb; repBin++)
        if (bins[repBin].used) {
            nrep = 0;
            for (int i = 0; i < np; i++) {
                int any = 0;
                for (int n = 0; n < nplaced && !any; n++) any = placed[n].bin == repBin && placed[n].type == i;
                if (any) repTypes[nrep++] = i;
            }
            used++;
            if (resultCB) resultCB(1);
        }
    if (orderCB) orderCB(types, used);
    free(bins); free(binSheet); free(placed); free(key); free(order); free(repTypes);
    binSheet = NULL; placed = NULL; repTypes = NULL; nplaced = nrep = 0;
    items_clear(&parts, &np);
    items_clear(&sheets, &ns);
    return 1;
}

/* Result queries for the stock piece being reported; part types and instances count from 1. */
static int part_type(int t) { return t >= 1 && t <= nrep ? repTypes[t - 1] : -1; }

static Placed *instance(int t, int k)
{
    int i = part_type(t);
    for (int n = 0; n < nplaced && i >= 0; n++)
        if (placed[n].bin == repBin && placed[n].type == i && --k == 0) return &placed[n];
    return NULL;
}

int NInqNestedSheet(char *name, int *repeat, int *orient, double *plateArea, double *w, double *h, double *usableArea,
                    int *partTypes, double *totalPartArea, double *scrapW, double *scrapH, double *scrapArea)
{
    if (!binSheet) return 0;
    Item *t = &sheets[binSheet[repBin]];
    snprintf(name, 1024, "%s", t->name);
    *repeat = 1; *orient = 0;
    *plateArea = *usableArea = shape_area(&t->s);
    *w = t->s.x1 - t->s.x0; *h = t->s.y1 - t->s.y0;
    *scrapW = *scrapH = *scrapArea = 0;
    *partTypes = nrep;
    *totalPartArea = 0;
    for (int n = 0; n < nplaced; n++)
        if (placed[n].bin == repBin) *totalPartArea += shape_area(&parts[placed[n].type].s);
    return 1;
}

int NInqNestedPartType(int t, char *name, int *nested)
{
    int i = part_type(t);
    *nested = 0;
    if (i < 0) return 0;
    snprintf(name, 1024, "%s", parts[i].name);
    for (int n = 0; n < nplaced; n++) *nested += placed[n].bin == repBin && placed[n].type == i;
    return 1;
}

int NInqNestedInstance(int t, int k, double *ncPath, double *partArea, double *x, double *y, double *util,
                       double *mirrorValue, double *angle, int *mirrorFlag, int *orient)
{
    Placed *p = instance(t, k);
    if (!p) return 0;
    *ncPath = *util = *mirrorValue = 0;
    *partArea = shape_area(&parts[p->type].s);
    *x = p->x; *y = p->y;
    *angle = p->rot ? 90 : 0;
    *mirrorFlag = *orient = 0;
    return 1;
}

int NInqCommonEdgeCount(int *count) { *count = 0; return 1; }
