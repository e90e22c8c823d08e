/* Stand-in for CmdHullR.dll, the maker's native hull-geometry library (which can't be had).
 * Exports only the functions GALDALOR.Nauticus.Hull.Basis.CmdHullAPI calls. No hull can be
 * loaded: handles are null, every operation fails (returns 0) and says why in the caller's
 * message buffer (the callers pass 500 bytes). */
#include <stddef.h>
#include <string.h>

#define MSG_MAX 500

static int fail(char *messages, const char *what)
{
    if (messages != NULL)
    {
        strncpy(messages, "CmdHullR stand-in: no hull geometry library, ", MSG_MAX - 1);
        strncat(messages, what, MSG_MAX - 1 - strlen(messages));
    }
    return 0;
}

void *ImportDXFFile(const char *fileName, int dxfType, int lengthUnit, char *messages)
{
    fail(messages, "DXF file not imported.");
    return NULL;
}

void *OpenNHMFile(const char *fileName, char *messages)
{
    fail(messages, "hull geometry file not opened.");
    return NULL;
}

int SaveNHMFile(void *ship, const char *fileName, char *messages) { return fail(messages, "no hull loaded."); }

/* Nothing is ever allocated, so releasing a handle always succeeds. */
int DeleteShip(void *ship, char *messages) { return 1; }

int CreateIntersectionSection(void *ship, double x, const char *fileName, char *messages) { return fail(messages, "no hull loaded."); }

int CreateIntersectionWaterline(void *ship, double z, double xAft, double xFwd, const char *fileName, char *messages) { return fail(messages, "no hull loaded."); }

int CreateIntersectionButtock(void *ship, double y, double xAft, double xFwd, const char *fileName, char *messages) { return fail(messages, "no hull loaded."); }

int CreateIntersectionPlane(void *ship, double p1x, double p1y, double p1z, double p2x, double p2y, double p2z,
                            double p3x, double p3y, double p3z, double xAft, double xFwd, const char *fileName, char *messages)
{
    return fail(messages, "no hull loaded.");
}

int CreateDeckCornerCurves(void *ship, const char *fileName, char *messages) { return fail(messages, "no hull loaded."); }

int GetHullGeometryBoundingBox(void *ship, double *minX, double *minY, double *minZ, double *maxX, double *maxY, double *maxZ, char *messages)
{
    return fail(messages, "no hull loaded.");
}

int ScaleHullGeometry(void *ship, double sx, double sy, double sz, char *messages) { return fail(messages, "no hull loaded."); }

int MoveHullGeometry(void *ship, double dx, double dy, double dz, char *messages) { return fail(messages, "no hull loaded."); }

int MirrorHullGeometryYZ(void *ship, char *messages) { return fail(messages, "no hull loaded."); }

int SetAttribute(void *ship, const char *name, const char *value, char *messages) { return fail(messages, "no hull loaded."); }

int GetAttribute(void *ship, const char *name, char *value, char *messages) { return fail(messages, "no hull loaded."); }
