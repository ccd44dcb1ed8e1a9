/*
 * Stand-in for the licensing SDK's licence manager library (NLicenseManager), the native library
 * that the NLicenseManager wrapper (src/Licensing) calls. It serves the product catalogue written in
 * NLicenseManagerProducts.txt beside this library, and the dongles described in the file that the
 * NLICENSE_DONGLES environment variable names (no dongle is attached when it is unset). It also
 * holds the object, property and string calls of the managed stand-in in stubs/.
 * It makes no serial, licence or key and reads no licence format: those calls return an error.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* Result codes; NResult in the managed stand-in names them. */
#define N_OK 0
#define N_E_FAILED -1
#define N_E_ARGUMENT -2
#define N_E_NOT_SUPPORTED -3
#define N_E_IO -4

#define CATALOGUE_NAME "NLicenseManagerProducts.txt"
#define DONGLES_VARIABLE "NLICENSE_DONGLES"
#define LICENCE_TYPE_COUNT 3
#define MAX_PRODUCTS 256
#define MAX_DONGLES 16
#define MAX_LICENCES 64
#define NAME_LENGTH 128
/* OS family of a licence made for no particular OS: every family bit set. */
#define OS_FAMILY_ANY -1

/* Licence type names, numbered as the managed NLicenseType numbers them. */
static const char *LicenceTypeNames[LICENCE_TYPE_COUNT] = { "SingleComputer", "Concurrent", "Signed" };

typedef struct
{
	unsigned int id;
	int types[LICENCE_TYPE_COUNT];
	char shortName[NAME_LENGTH];
	char longName[NAME_LENGTH];
} Product;

typedef struct
{
	unsigned int productId;
	int licenceType;
	int count;
	int os;
} Licence;

typedef struct
{
	int distributorId;
	unsigned int hardwareId;
	int licenceCount;
	Licence licences[MAX_LICENCES];
} DongleData;

typedef enum { KindModule, KindType, KindDongle, KindProductInfo } Kind;

/* A native object: reference counted, freed when its last reference goes. */
typedef struct
{
	int refs;
	Kind kind;
	const char *name;
	DongleData dongle;
	Licence licence;
} NObj;

/* The block NLicManGetInfo fills; NLibraryInfo reads it. */
typedef struct
{
	int versionMajor;
	int versionMinor;
	char title[64];
} LibraryInfo;

static Product products[MAX_PRODUCTS];
static int productCount = -1;
static DongleData dongles[MAX_DONGLES];
static int dongleCount;
static int nextDongle;

/* Helpers */

static char *Trim(char *text)
{
	char *end;
	while (*text == ' ' || *text == '\t')
		text++;
	end = text + strlen(text);
	while (end > text && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n'))
		end--;
	*end = '\0';
	return text;
}

/* Reads the catalogue once: "id | licence types | short name | long name" a line, '#' starts a comment. */
static int LoadProducts(void)
{
	char path[4096], line[512];
	const char *slash;
	Dl_info info;
	FILE *file;

	if (productCount >= 0)
		return N_OK;
	if (!dladdr((void *)LoadProducts, &info))
		return N_E_FAILED;
	slash = strrchr(info.dli_fname, '/');
	snprintf(path, sizeof(path), "%.*s%s", slash ? (int)(slash - info.dli_fname + 1) : 0, info.dli_fname, CATALOGUE_NAME);
	file = fopen(path, "r");
	if (!file)
		return N_E_IO;
	productCount = 0;
	while (productCount < MAX_PRODUCTS && fgets(line, sizeof(line), file))
	{
		char *fields[4], *text = Trim(line), *field;
		int i, n = 0;
		if (*text == '#' || *text == '\0')
			continue;
		for (field = strtok(text, "|"); field && n < 4; field = strtok(NULL, "|"))
			fields[n++] = Trim(field);
		if (n < 4)
			continue;
		products[productCount].id = (unsigned int)strtoul(fields[0], NULL, 10);
		for (i = 0; i < LICENCE_TYPE_COUNT; i++)
			products[productCount].types[i] = strstr(fields[1], LicenceTypeNames[i]) != NULL;
		snprintf(products[productCount].shortName, NAME_LENGTH, "%s", fields[2]);
		snprintf(products[productCount].longName, NAME_LENGTH, "%s", fields[3]);
		productCount++;
	}
	fclose(file);
	return N_OK;
}

static int FindProduct(unsigned int productId, Product **product)
{
	int i, result = LoadProducts();
	if (result < 0)
		return result;
	for (i = 0; i < productCount; i++)
	{
		if (products[i].id == productId)
		{
			*product = &products[i];
			return N_OK;
		}
	}
	return N_E_ARGUMENT;
}

/*
 * Reads the dongle file that NLICENSE_DONGLES names; no variable means no dongle. Lines:
 *   dongle <distributor id> <hardware id in hex>
 *   licence <product id> <SingleComputer|Concurrent|Signed> <count> [<licensing OS code>]
 * Licence lines belong to the dongle line above them; '#' starts a comment.
 */
static int ReadDongles(DongleData *target, int *count)
{
	const char *path = getenv(DONGLES_VARIABLE);
	char line[512], type[32];
	FILE *file;

	*count = 0;
	if (path == NULL || *path == '\0')
		return N_OK;
	file = fopen(path, "r");
	if (!file)
		return N_E_IO;
	while (fgets(line, sizeof(line), file))
	{
		Licence licence = { 0 };
		int i;
		if (*count < MAX_DONGLES && sscanf(line, " dongle %d %x", &target[*count].distributorId, &target[*count].hardwareId) == 2)
		{
			target[*count].licenceCount = 0;
			(*count)++;
		}
		else if (*count > 0 && target[*count - 1].licenceCount < MAX_LICENCES
			&& sscanf(line, " licence %u %31s %d %d", &licence.productId, type, &licence.count, &licence.os) >= 3)
		{
			for (i = 0; i < LICENCE_TYPE_COUNT; i++)
			{
				if (strcmp(type, LicenceTypeNames[i]) == 0)
				{
					licence.licenceType = i;
					target[*count - 1].licences[target[*count - 1].licenceCount++] = licence;
				}
			}
		}
	}
	fclose(file);
	return N_OK;
}

static int CountLicences(const DongleData *dongle, unsigned int productId, int licenceType)
{
	int i, count = 0;
	for (i = 0; i < dongle->licenceCount; i++)
	{
		if (dongle->licences[i].productId == productId && dongle->licences[i].licenceType == licenceType)
			count += dongle->licences[i].count;
	}
	return count;
}

static NObj *NewObject(Kind kind, const char *name)
{
	NObj *object = calloc(1, sizeof(NObj));
	object->refs = 1;
	object->kind = kind;
	object->name = name;
	return object;
}

static int NameOf(unsigned int productId, int licenceType, int longName, char **hValue)
{
	Product *product;
	int result = FindProduct(productId, &product);
	*hValue = NULL;
	if (result < 0)
		return result;
	if (licenceType < 0 || licenceType >= LICENCE_TYPE_COUNT || !product->types[licenceType])
		return N_E_NOT_SUPPORTED;
	*hValue = strdup(longName ? product->longName : product->shortName);
	return N_OK;
}


/* Objects and strings (the managed stand-in's calls) */

void NObjectRef(NObj *object)
{
	object->refs++;
}

void NObjectUnref(NObj *object)
{
	if (object && --object->refs == 0)
		free(object);
}

void NObjectUnrefArray(NObj **objects, int count)
{
	int i;
	for (i = 0; i < count; i++)
		NObjectUnref(objects[i]);
	free(objects);
}

/* Product infos carry one property, LicensingOS: the licensing OS code of the licence. */
int NObjectGetPropertyInt32(NObj *object, const char *name, int *value)
{
	if (object->kind != KindProductInfo || strcmp(name, "LicensingOS") != 0)
		return N_E_ARGUMENT;
	*value = object->licence.os;
	return N_OK;
}

char *NStringCreate(const char *value)
{
	return strdup(value);
}

void NStringFree(char *value)
{
	free(value);
}


/* Module and types */

int NLicenseManagerModuleOf(NObj **hValue)
{
	*hValue = NewObject(KindModule, "NLicenseManager");
	return N_OK;
}

int NLicenseManagerTypeOf(NObj **hValue)
{
	*hValue = NewObject(KindType, "NLicenseManager");
	return N_OK;
}

int NLicenseTypeTypeOf(NObj **hValue)
{
	*hValue = NewObject(KindType, "NLicenseType");
	return N_OK;
}

int NLicManDongleTypeOf(NObj **hValue)
{
	*hValue = NewObject(KindType, "NLicManDongle");
	return N_OK;
}

int NLicenseProductInfoTypeOf(NObj **hValue)
{
	*hValue = NewObject(KindType, "NLicenseProductInfo");
	return N_OK;
}

int NLicManGetInfo(LibraryInfo *pValue)
{
	pValue->versionMajor = 1;
	pValue->versionMinor = 0;
	snprintf(pValue->title, sizeof(pValue->title), "%s", "Licence manager stand-in");
	return N_OK;
}


/* Products */

int NLicManGetProductIds(unsigned int *productIds)
{
	int i, result = LoadProducts();
	if (result < 0)
		return result;
	for (i = 0; productIds && i < productCount; i++)
		productIds[i] = products[i].id;
	return productCount;
}

int NLicManIsLicenseTypeSupported(unsigned int productId, int licenceType, int *isSupported)
{
	Product *product;
	int result = FindProduct(productId, &product);
	if (result < 0)
		return result;
	*isSupported = licenceType >= 0 && licenceType < LICENCE_TYPE_COUNT && product->types[licenceType];
	return N_OK;
}

int NLicManGetShortProductNameN(unsigned int productId, int licenceType, char **hValue)
{
	return NameOf(productId, licenceType, 0, hValue);
}

int NLicManGetLongProductNameN(unsigned int productId, int licenceType, char **hValue)
{
	return NameOf(productId, licenceType, 1, hValue);
}


/* Serials and licences (not made here) */

int NLicManGenerateSerialN(unsigned int productId, int serialNumber, int *distributorId, char **hValue)
{
	*distributorId = 0;
	*hValue = NULL;
	return N_E_NOT_SUPPORTED;
}

int NLicManGenerateLicenseN(const char *hId, int *serialNumber, unsigned int *productId, char **hValue)
{
	*serialNumber = 0;
	*productId = 0;
	*hValue = NULL;
	return N_E_NOT_SUPPORTED;
}

int NLicManGetLicenseDataN(const char *hId, int *serialNumber, unsigned int *productId, int *distributorId)
{
	*serialNumber = 0;
	*productId = 0;
	*distributorId = 0;
	return N_E_NOT_SUPPORTED;
}


/* Dongles */

/* Licences of a product and type on all attached dongles. */
int NLicManGetLicenseCountEx(unsigned int productId, int licenceType, int *count)
{
	DongleData attached[MAX_DONGLES];
	int i, found, result = ReadDongles(attached, &found);
	*count = 0;
	for (i = 0; i < found; i++)
		*count += CountLicences(&attached[i], productId, licenceType);
	return result;
}

int NLicManFindNextDongle(NObj **hDongle)
{
	*hDongle = NULL;
	if (nextDongle < dongleCount)
	{
		*hDongle = NewObject(KindDongle, "NLicManDongle");
		(*hDongle)->dongle = dongles[nextDongle++];
	}
	return N_OK;
}

/* Reads the dongle file again and starts the walk over; a NULL handle ends it. */
int NLicManFindFirstDongle(NObj **hDongle)
{
	int result = ReadDongles(dongles, &dongleCount);
	*hDongle = NULL;
	nextDongle = 0;
	return result < 0 ? result : NLicManFindNextDongle(hDongle);
}

int NLicManDongleGetDistributorId(NObj *hDongle, int *distributorId)
{
	*distributorId = hDongle->dongle.distributorId;
	return N_OK;
}

int NLicManDongleGetHardwareId(NObj *hDongle, unsigned int *hardwareId)
{
	*hardwareId = hDongle->dongle.hardwareId;
	return N_OK;
}

/* Hands out a new array of product infos; NObjectUnrefArray releases it. */
int NLicManDongleGetLicenses(NObj *hDongle, NObj ***arhProductInfo, int *productInfoCount)
{
	int i;
	*productInfoCount = hDongle->dongle.licenceCount;
	*arhProductInfo = calloc(*productInfoCount + 1, sizeof(NObj *));
	for (i = 0; i < *productInfoCount; i++)
	{
		(*arhProductInfo)[i] = NewObject(KindProductInfo, "NLicenseProductInfo");
		(*arhProductInfo)[i]->licence = hDongle->dongle.licences[i];
	}
	return N_OK;
}

int NLicManDongleGetLicenseCountEx(NObj *hDongle, unsigned int productId, int licenceType, int *count)
{
	*count = CountLicences(&hDongle->dongle, productId, licenceType);
	return N_OK;
}


/* Product infos */

int NLicenseProductInfoGetId(NObj *hProductInfo, unsigned int *value)
{
	*value = hProductInfo->licence.productId;
	return N_OK;
}

int NLicenseProductInfoGetLicenseType(NObj *hProductInfo, int *value)
{
	*value = hProductInfo->licence.licenceType;
	return N_OK;
}

/* Licensing OS code n (1 = Windows, 2 = Linux, ...) is family bit n - 1; code 0 is any family. */
int NLicenseProductInfoGetOSFamily(NObj *hProductInfo, int *value)
{
	*value = hProductInfo->licence.os == 0 ? OS_FAMILY_ANY : 1 << (hProductInfo->licence.os - 1);
	return N_OK;
}

int NLicenseProductInfoGetLicenseCount(NObj *hProductInfo, int *value)
{
	*value = hProductInfo->licence.count;
	return N_OK;
}

