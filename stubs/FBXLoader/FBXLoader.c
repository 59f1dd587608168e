/* Stand-in for the native model reader FBXLoader (libFBXLoader.so), which TELLALORFbxLoadDEC1
 * reaches through DllImport: it holds one model at a time (ReadData ... Close) and hands it back
 * through the getters the script calls. It parses no FBX; the model file is text, one item a
 * line, a keyword and its values separated by blanks; a line starting with '#' is a comment.
 *   scale <s>                            the model's own scale (1 when missing)
 *   frames <start> <count>               the animation's first frame and its frame count
 *   clip <start> <end> <loop> <name>     a clip over frames start..end; loop 1 loops
 *   material <index> <shader type> <name>   shader type as MXRFBXShaderEnume.GetShaderString
 *   param <name>,<kind>,<values>         a parameter line of the last material (at most 32),
 *                                        e.g. _MainTex,Texture2D,skin.png
 *   node <index> <parent> <type> <name>  a node: indices run from 1 to the node count, parent 0
 *                                        is the root; type 0 skinned geometry (its mesh comes
 *                                        with type 1 and bones), 1 geometry, 2 bone, 3 null
 * The lines after a node line belong to that node:
 *   pos x y z | rot x y z w | scl x y z | pose m0 .. m15   its transform (identity when
 *                                        missing) and pose matrix
 *   v x y z ... | n x y z ... | t x y z ... | uv u v ...    vertices, normals, tangents, UVs
 *   i a b c ...                          triangle indices
 *   mat <material index> a b c ...       a material of the node and its triangle indices
 *   bones <node index> ...               the bones that skin the node
 *   skin <bone> <weight> ...             four pairs per vertex, bone 0 for an empty slot
 *   tx|ty|tz|sx|sy|sz <frame> <value> ...   key tracks
 *   r <frame> x y z w ...                rotation keys
 * A mat line holds its whole list; the other lists may go on over more lines, whole entries a line.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    int index, parent, type;
    char name[256];
    float position[3], rotation[4], scale[3], pose[16], transform[16];
    int isSkeletonRoot, materialCount, materialId, meshIndex;
} Node;

typedef struct
{
    char name[256];
    int start, end, loop;
} Animal;

typedef struct
{
    int index;
    char name[256];
    int shaderType, count;
    char list[32][256];
} EditorMaterial;

typedef struct
{
    int count;
    float *values;
} List;

enum { V, I, N, T, UV, BONES, SKIN_BONE, SKIN_WEIGHT, TX, TX_VALUE, TY, TY_VALUE, TZ, TZ_VALUE,
       SX, SX_VALUE, SY, SY_VALUE, SZ, SZ_VALUE, R, R_VALUE, LISTS };

/* A list keyword, how many numbers make one entry, and its list: an entry's first number goes to
   that list, the others to the next one. */
static const struct { const char *key; int stride, list; } channels[] = {
    { "v", 1, V }, { "i", 1, I }, { "n", 1, N }, { "t", 1, T }, { "uv", 1, UV }, { "bones", 1, BONES },
    { "skin", 2, SKIN_BONE }, { "tx", 2, TX }, { "ty", 2, TY }, { "tz", 2, TZ }, { "sx", 2, SX },
    { "sy", 2, SY }, { "sz", 2, SZ }, { "r", 5, R } };

/* A node with its lists; materials[k] holds the material's index, then its triangle indices. */
typedef struct
{
    Node node;
    List lists[LISTS];
    int materialCount;
    List *materials;
} Item;

static Item *items;
static int itemCount;
static Animal *animals;
static int animalCount;
static EditorMaterial *materials;
static int materialCount;
static float scale = 1;
static int startFrame, frames;

/* Grows an array of count elements by one zeroed element. */
static void *grow(void *array, int count, size_t size)
{
    array = realloc(array, (count + 1) * size);
    memset((char *)array + count * size, 0, size);
    return array;
}

static void add(List *list, float value)
{
    list->values = grow(list->values, list->count, sizeof(float));
    list->values[list->count++] = value;
}

/* Adds the numbers of text to lists[0], or with a stride of more than one, each entry's first
   number to lists[0] and the others to lists[1]. */
static void numbers(char *text, List *lists, int stride)
{
    char *end;
    for (int k = 0;; k++, text = end)
    {
        float value = strtof(text, &end);
        if (end == text) return;
        add(&lists[k % stride != 0], value);
    }
}

static void name(char *to, const char *text)
{
    snprintf(to, 256, "%s", text + strspn(text, " \t"));
}

void Close(void)
{
    for (int i = 0; i < itemCount; i++)
    {
        for (int k = 0; k < LISTS; k++) free(items[i].lists[k].values);
        for (int k = 0; k < items[i].materialCount; k++) free(items[i].materials[k].values);
        free(items[i].materials);
    }
    free(items);
    free(animals);
    free(materials);
    items = NULL;
    animals = NULL;
    materials = NULL;
    itemCount = animalCount = materialCount = startFrame = frames = 0;
    scale = 1;
}

/* Reads the model file in place of the one held; 0 when it cannot be opened. */
int ReadData(const char *path)
{
    Close();
    FILE *file = fopen(path, "r");
    if (!file) return 0;
    char *line = NULL, key[16];
    size_t size = 0;
    int used;
    while (getline(&line, &size, file) >= 0)
    {
        line[strcspn(line, "\r\n")] = 0;
        if (sscanf(line, "%15s%n", key, &used) != 1 || key[0] == '#') continue;
        char *rest = line + used;
        Item *item = itemCount ? &items[itemCount - 1] : NULL;
        if (!strcmp(key, "scale")) scale = strtof(rest, NULL);
        else if (!strcmp(key, "frames")) sscanf(rest, "%d %d", &startFrame, &frames);
        else if (!strcmp(key, "clip"))
        {
            animals = grow(animals, animalCount, sizeof(Animal));
            Animal *animal = &animals[animalCount++];
            if (sscanf(rest, "%d %d %d %n", &animal->start, &animal->end, &animal->loop, &used) == 3) name(animal->name, rest + used);
        }
        else if (!strcmp(key, "material"))
        {
            materials = grow(materials, materialCount, sizeof(EditorMaterial));
            EditorMaterial *material = &materials[materialCount++];
            if (sscanf(rest, "%d %d %n", &material->index, &material->shaderType, &used) == 2) name(material->name, rest + used);
        }
        else if (!strcmp(key, "param"))
        {
            EditorMaterial *material = materialCount ? &materials[materialCount - 1] : NULL;
            if (material && material->count < 32) name(material->list[material->count++], rest);
        }
        else if (!strcmp(key, "node"))
        {
            items = grow(items, itemCount, sizeof(Item));
            Node *node = &items[itemCount++].node;
            if (sscanf(rest, "%d %d %d %n", &node->index, &node->parent, &node->type, &used) == 3) name(node->name, rest + used);
            node->rotation[3] = node->scale[0] = node->scale[1] = node->scale[2] = 1;
        }
        else if (item && !strcmp(key, "mat"))
        {
            item->materials = grow(item->materials, item->materialCount, sizeof(List));
            numbers(rest, &item->materials[item->materialCount++], 1);
        }
        else if (item)
        {
            float *fields[] = { item->node.position, item->node.rotation, item->node.scale, item->node.pose };
            const char *fieldKeys[] = { "pos", "rot", "scl", "pose" };
            int sizes[] = { 3, 4, 3, 16 };
            for (int k = 0; k < 4; k++)
                for (int f = 0; !strcmp(key, fieldKeys[k]) && f < sizes[k]; f++) fields[k][f] = strtof(rest, &rest);
            for (size_t k = 0; k < sizeof channels / sizeof channels[0]; k++)
                if (!strcmp(key, channels[k].key)) numbers(rest, &item->lists[channels[k].list], channels[k].stride);
        }
    }
    free(line);
    fclose(file);
    return 1;
}

static Item *find(int id)
{
    for (int i = 0; i < itemCount; i++)
        if (items[i].node.index == id) return &items[i];
    return NULL;
}

static List *list(int id, int which)
{
    Item *item = find(id);
    return item ? &item->lists[which] : NULL;
}

/* The list from its first number on, as floats or as ints. */
static int count(List *list, int first)
{
    return list ? list->count - first : 0;
}

static void copy(List *list, int first, float *floats, int *ints)
{
    for (int k = first; k < count(list, 0); k++)
    {
        if (floats) floats[k - first] = list->values[k];
        else ints[k - first] = (int)list->values[k];
    }
}

#define FLOATS(name, which) \
    int Get##name##Count(int id) { return count(list(id, which), 0); } \
    void Get##name(int id, float *to) { copy(list(id, which), 0, to, NULL); }
#define INTS(name, which) \
    int Get##name##Count(int id) { return count(list(id, which), 0); } \
    void Get##name(int id, int *to) { copy(list(id, which), 0, NULL, to); }
#define TRACK(name, which) \
    int Get##name##Count(int id) { return count(list(id, which), 0); } \
    void Get##name##List(int id, float *key, float *value) { copy(list(id, which), 0, key, NULL); copy(list(id, which + 1), 0, value, NULL); }

FLOATS(VertsList, V)
INTS(IndexList, I)
FLOATS(NormalList, N)
FLOATS(TangentList, T)
FLOATS(UVList, UV)
INTS(SkeletonList, BONES)
TRACK(TX, TX)
TRACK(TY, TY)
TRACK(TZ, TZ)
TRACK(SX, SX)
TRACK(SY, SY)
TRACK(SZ, SZ)
TRACK(R, R)

int GetSkeletonCount(int id) { return count(list(id, SKIN_BONE), 0); }

void GetSkeletonForIndex(int id, float *bones, float *weights)
{
    copy(list(id, SKIN_BONE), 0, bones, NULL);
    copy(list(id, SKIN_WEIGHT), 0, weights, NULL);
}

int GetObjectsCount(void) { return itemCount; }

void GetObjects(int length, Node *to)
{
    for (int i = 0; i < length && i < itemCount; i++) to[i] = items[i].node;
}

float GetScale(void) { return scale; }
int GetFrames(void) { return frames; }
int GetAnimalStart(void) { return startFrame; }
int GetAnimalsCount(void) { return animalCount; }
void GetAnimals(Animal *to) { memcpy(to, animals, animalCount * sizeof(Animal)); }
int GetMaterialCount(void) { return materialCount; }
void GetMaterials(EditorMaterial *to) { memcpy(to, materials, materialCount * sizeof(EditorMaterial)); }

int GetMaterialCountForid(int id)
{
    Item *item = find(id);
    return item ? item->materialCount : 0;
}

void GetMaterialsForid(int id, int *to)
{
    Item *item = find(id);
    for (int k = 0; item && k < item->materialCount; k++) to[k] = (int)item->materials[k].values[0];
}

static List *materialList(int id, int material)
{
    Item *item = find(id);
    for (int k = 0; item && k < item->materialCount; k++)
        if ((int)item->materials[k].values[0] == material) return &item->materials[k];
    return NULL;
}

int GetMaterialIdForIndexCount(int id, int material) { return count(materialList(id, material), 1); }
void GetMaterialForIndex(int id, int material, int *to) { copy(materialList(id, material), 1, NULL, to); }
