/* Stand-in for the native Ixrivex NordeRa and SelvaVan libraries (rendering and result toolkit, not
   available): every entry point the wrappers declare exists, so the managed code runs. Constructors
   hand out a fresh zeroed object, deletes free it, upcasts pass the pointer through; every other
   call does nothing and answers zero, false or a null pointer (no data, no drawing). */
#include <stdlib.h>

long CSharp_Background_BottomColor_get(void) { return 0; }
long CSharp_Background_TopColor_get(void) { return 0; }
long CSharp_Background_createSingleColor(void) { return 0; }
long CSharp_Background_createTopAndBottomColor(void) { return 0; }
long CSharp_Background_setSingleColor(void) { return 0; }
long CSharp_Background_setTopAndBottomColor(void) { return 0; }
long CSharp_CameraAnimation_setDuration(void) { return 0; }
long CSharp_CameraAnimation_setTargetFieldOfViewYDegrees(void) { return 0; }
long CSharp_CameraAnimation_setTargetOrthoHeight(void) { return 0; }
long CSharp_CameraAnimation_updateCamera(void) { return 0; }
void* CSharp_CameraInputHandler_SWIGUpcast(void* self) { return self; }
double CSharp_Camera_FarPlane_get(void) { return 0.0; }
double CSharp_Camera_FieldOfViewYDegrees_get(void) { return 0.0; }
double CSharp_Camera_FrontPlaneFrustumHeight_get(void) { return 0.0; }
double CSharp_Camera_NearPlane_get(void) { return 0.0; }
long CSharp_Camera_Projection_get(void) { return 0; }
void* CSharp_Camera_SWIGUpcast(void* self) { return self; }
long CSharp_Camera_ViewMatrix_get(void) { return 0; }
long CSharp_Camera_ViewMatrix_set(void) { return 0; }
long CSharp_Camera_ViewportHeight_get(void) { return 0; }
long CSharp_Camera_ViewportPositionX_get(void) { return 0; }
long CSharp_Camera_ViewportPositionY_get(void) { return 0; }
long CSharp_Camera_ViewportWidth_get(void) { return 0; }
long CSharp_Camera_computeFitViewEyePosition__SWIG_0(void) { return 0; }
long CSharp_Camera_computeFitViewEyePosition__SWIG_1(void) { return 0; }
long CSharp_Camera_computeFitViewEyePosition__SWIG_2(void) { return 0; }
long CSharp_Camera_disableAutoClip(void) { return 0; }
long CSharp_Camera_enableAutoClipFixedNearDistance(void) { return 0; }
long CSharp_Camera_enableAutoClipMinimumNearDistance(void) { return 0; }
long CSharp_Camera_fitViewOrtho__SWIG_0(void) { return 0; }
long CSharp_Camera_fitViewOrtho__SWIG_1(void) { return 0; }
long CSharp_Camera_fitView__SWIG_0(void) { return 0; }
long CSharp_Camera_fitView__SWIG_1(void) { return 0; }
long CSharp_Camera_inputHandler(void) { return 0; }
long CSharp_Camera_planeFromWindowCoordinates(void) { return 0; }
long CSharp_Camera_project(void) { return 0; }
long CSharp_Camera_rayFromWindowCoordinates(void) { return 0; }
long CSharp_Camera_rotateGlobalAxis(void) { return 0; }
long CSharp_Camera_rotateScreenAxis(void) { return 0; }
long CSharp_Camera_rubberbandZoom(void) { return 0; }
long CSharp_Camera_setFromLookAt(void) { return 0; }
long CSharp_Camera_setInputHandler(void) { return 0; }
long CSharp_Camera_setProjectionAsOrtho(void) { return 0; }
long CSharp_Camera_setProjectionAsPerspective(void) { return 0; }
long CSharp_Camera_setViewport(void) { return 0; }
long CSharp_Camera_toLookAt(void) { return 0; }
long CSharp_Camera_unproject(void) { return 0; }
long CSharp_CuttingPlanePropertyHandler_applyToCuttingPlane(void) { return 0; }
long CSharp_CuttingPlanePropertyHandler_buildProperties(void) { return 0; }
long CSharp_CuttingPlanePropertyHandler_isValidPropertySet(void) { return 0; }
long CSharp_CuttingPlanePropertyHandler_propertySetClassType(void) { return 0; }
long CSharp_CuttingPlanePropertyHandler_propertyValue(void) { return 0; }
long CSharp_CuttingPlanePropertyHandler_setPropertyValue(void) { return 0; }
void* CSharp_CuttingPlane_SWIGUpcast(void* self) { return self; }
long CSharp_DataElementSetGenerator_createAllElementsInPart(void) { return 0; }
long CSharp_DataElementSetGenerator_createAllVisibleElements(void) { return 0; }
long CSharp_DataElementSetGenerator_createFromPlane(void) { return 0; }
long CSharp_DataElementSetGenerator_createFromPlanes(void) { return 0; }
long CSharp_DataElementSetGenerator_createFromPolygon(void) { return 0; }
long CSharp_DataElementSetGenerator_createFromRegion(void) { return 0; }
long CSharp_DataElementSetItem_ElementIndex_get(void) { return 0; }
long CSharp_DataElementSetItem_ElementIndex_set(void) { return 0; }
long CSharp_DataElementSetItem_GeometryId_get(void) { return 0; }
long CSharp_DataElementSetItem_GeometryId_set(void) { return 0; }
long CSharp_DataElementSetItem_PartId_get(void) { return 0; }
long CSharp_DataElementSetItem_PartId_set(void) { return 0; }
long CSharp_DataElementSetPtrArray_Add(void) { return 0; }
long CSharp_DataElementSetPtrArray_AddRange(void) { return 0; }
long CSharp_DataElementSetPtrArray_Clear(void) { return 0; }
long CSharp_DataElementSetPtrArray_Contains(void) { return 0; }
long CSharp_DataElementSetPtrArray_GetRange(void) { return 0; }
long CSharp_DataElementSetPtrArray_IndexOf(void) { return 0; }
long CSharp_DataElementSetPtrArray_Insert(void) { return 0; }
long CSharp_DataElementSetPtrArray_InsertRange(void) { return 0; }
long CSharp_DataElementSetPtrArray_LastIndexOf(void) { return 0; }
long CSharp_DataElementSetPtrArray_Remove(void) { return 0; }
long CSharp_DataElementSetPtrArray_RemoveAt(void) { return 0; }
long CSharp_DataElementSetPtrArray_RemoveRange(void) { return 0; }
long CSharp_DataElementSetPtrArray_Repeat(void) { return 0; }
long CSharp_DataElementSetPtrArray_Reverse__SWIG_0(void) { return 0; }
long CSharp_DataElementSetPtrArray_Reverse__SWIG_1(void) { return 0; }
long CSharp_DataElementSetPtrArray_SetRange(void) { return 0; }
long CSharp_DataElementSetPtrArray_capacity(void) { return 0; }
long CSharp_DataElementSetPtrArray_getitem(void) { return 0; }
long CSharp_DataElementSetPtrArray_getitemcopy(void) { return 0; }
long CSharp_DataElementSetPtrArray_reserve(void) { return 0; }
long CSharp_DataElementSetPtrArray_setitem(void) { return 0; }
long CSharp_DataElementSetPtrArray_size(void) { return 0; }
void* CSharp_DataElementSet_SWIGUpcast(void* self) { return self; }
long CSharp_DataGeometry_Id_get(void) { return 0; }
long CSharp_DataGeometry_PartCount_get(void) { return 0; }
void* CSharp_DataGeometry_SWIGUpcast(void* self) { return self; }
long CSharp_DataGeometry_addPart(void) { return 0; }
long CSharp_DataGeometry_part(void) { return 0; }
long CSharp_DataGeometry_partIndex(void) { return 0; }
long CSharp_DataGeometry_removeAllParts(void) { return 0; }
long CSharp_DataGeometry_removeEmptyParts(void) { return 0; }
long CSharp_DataPartDisplacement_Count_get(void) { return 0; }
void* CSharp_DataPartDisplacement_SWIGUpcast(void* self) { return self; }
long CSharp_DataPartDisplacement_resize(void) { return 0; }
long CSharp_DataPartDisplacement_setValue(void) { return 0; }
long CSharp_DataPartDisplacement_setValuesFloat(void) { return 0; }
long CSharp_DataPartDisplacement_setValues__SWIG_0(void) { return 0; }
long CSharp_DataPartDisplacement_setValues__SWIG_1(void) { return 0; }
long CSharp_DataPartDisplacement_value(void) { return 0; }
long CSharp_DataPartDisplacement_values(void) { return 0; }
long CSharp_DataPartVector_Count_get(void) { return 0; }
void* CSharp_DataPartVector_SWIGUpcast(void* self) { return self; }
long CSharp_DataPartVector_magnitudeRange(void) { return 0; }
long CSharp_DataPartVector_resize(void) { return 0; }
long CSharp_DataPartVector_setValue(void) { return 0; }
long CSharp_DataPartVector_setValueUndefined(void) { return 0; }
long CSharp_DataPartVector_setValuesFloat(void) { return 0; }
long CSharp_DataPartVector_setValues__SWIG_0(void) { return 0; }
long CSharp_DataPartVector_setValues__SWIG_1(void) { return 0; }
long CSharp_DataPartVector_value(void) { return 0; }
long CSharp_DataPartVector_values(void) { return 0; }
long CSharp_DataPartVisibility_Count_get(void) { return 0; }
void* CSharp_DataPartVisibility_SWIGUpcast(void* self) { return self; }
long CSharp_DataPartVisibility_resize(void) { return 0; }
long CSharp_DataPartVisibility_setValue(void) { return 0; }
long CSharp_DataPartVisibility_setValues(void) { return 0; }
long CSharp_DataPartVisibility_value(void) { return 0; }
void* CSharp_DataPart_SWIGUpcast(void* self) { return self; }
long CSharp_DataReader_GeometryCount_get(void) { return 0; }
void* CSharp_DataReader_SWIGUpcast(void* self) { return self; }
long CSharp_DataReader_close(void) { return 0; }
long CSharp_DataReader_director_connect(void) { return 0; }
long CSharp_DataReader_hasNewGeometryForEachState(void) { return 0; }
long CSharp_DataReader_hasNewGeometryForEachStateSwigExplicitDataReader(void) { return 0; }
long CSharp_DataReader_initializeDirectory(void) { return 0; }
long CSharp_DataReader_isSupportedFileFormat(void) { return 0; }
long CSharp_DataReader_open(void) { return 0; }
long CSharp_DataReader_readDisplacementResult(void) { return 0; }
long CSharp_DataReader_readDisplacementResultSwigExplicitDataReader(void) { return 0; }
long CSharp_DataReader_readGeometry(void) { return 0; }
long CSharp_DataReader_readScalarResult(void) { return 0; }
long CSharp_DataReader_readScalarResultSwigExplicitDataReader(void) { return 0; }
long CSharp_DataReader_readSymmetricTensorResult(void) { return 0; }
long CSharp_DataReader_readSymmetricTensorResultSwigExplicitDataReader(void) { return 0; }
long CSharp_DataReader_readTransformationResult(void) { return 0; }
long CSharp_DataReader_readTransformationResultSwigExplicitDataReader(void) { return 0; }
long CSharp_DataReader_readVectorResult(void) { return 0; }
long CSharp_DataReader_readVectorResultSwigExplicitDataReader(void) { return 0; }
void* CSharp_DataResultDisplacement_SWIGUpcast(void* self) { return self; }
void* CSharp_DataResultScalar_SWIGUpcast(void* self) { return self; }
void* CSharp_DataResultSymmetricTensor_SWIGUpcast(void* self) { return self; }
void* CSharp_DataResultTransformation_SWIGUpcast(void* self) { return self; }
void* CSharp_DataResultVector_SWIGUpcast(void* self) { return self; }
void* CSharp_DataSourceDirectory_SWIGUpcast(void* self) { return self; }
long CSharp_Data_BoundingBox_get(void) { return 0; }
long CSharp_Data_PartType_get(void) { return 0; }
void* CSharp_Data_SWIGUpcast(void* self) { return self; }
long CSharp_EltaRo_module_MarkupPartLabels_BackgroundColor_get(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_BackgroundColor_set(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_BorderColor_get(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_BorderColor_set(void) { return 0; }
double CSharp_EltaRo_module_MarkupPartLabels_BorderWidth_get(void) { return 0.0; }
long CSharp_EltaRo_module_MarkupPartLabels_BorderWidth_set(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_Count_get(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_DrawBackground_get(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_DrawBackground_set(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_DrawBorder_get(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_DrawBorder_set(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_DrawMode_get(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_DrawMode_set(void) { return 0; }
double CSharp_EltaRo_module_MarkupPartLabels_EyeLiftFactor_get(void) { return 0.0; }
long CSharp_EltaRo_module_MarkupPartLabels_EyeLiftFactor_set(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_MaximumNumberOfLabelsToDraw_get(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_MaximumNumberOfLabelsToDraw_set(void) { return 0; }
void* CSharp_EltaRo_module_MarkupPartLabels_SWIGUpcast(void* self) { return self; }
long CSharp_EltaRo_module_MarkupPartLabels_TextColor_get(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_TextColor_set(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_absoluteOffsetX(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_absoluteOffsetY(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_add(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_castFromBaseClass(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_create(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_createWithMarker(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_drawMarker(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_font(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_height(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_horizontalTextAlignment(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_markerColor(void) { return 0; }
double CSharp_EltaRo_module_MarkupPartLabels_markerPointSize(void) { return 0.0; }
long CSharp_EltaRo_module_MarkupPartLabels_offsetLabelToFitInView(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_orientation(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_position(void) { return 0; }
double CSharp_EltaRo_module_MarkupPartLabels_relativeOffsetX(void) { return 0.0; }
double CSharp_EltaRo_module_MarkupPartLabels_relativeOffsetY(void) { return 0.0; }
long CSharp_EltaRo_module_MarkupPartLabels_remove(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_removeAll(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_set(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_setAbsoluteOffset(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_setDrawMarker(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_setFont(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_setHorizontalTextAlignment(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_setMarkerColor(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_setMarkerPointSize(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_setOffsetLabelToFitInView(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_setOrientation(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_setRelativeOffset(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_text(void) { return 0; }
long CSharp_EltaRo_module_MarkupPartLabels_width(void) { return 0; }
void CSharp_EltaRo_module_delete_MarkupPartLabels(void* self) { free(self); }
void* CSharp_EltaRo_module_new_MarkupPartLabels__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_EltaRo_module_new_MarkupPartLabels__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_EltaRo_module_new_MarkupPartLabels__SWIG_2(void) { return calloc(1, 256); }
long CSharp_IsosurfaceData_allScalarResults(void) { return 0; }
long CSharp_IsosurfaceData_allTriangles(void) { return 0; }
long CSharp_IsosurfaceData_allVectorResults(void) { return 0; }
long CSharp_IsosurfaceData_allVertices(void) { return 0; }
long CSharp_IsosurfacePropertyHandler_applyToIsosurface(void) { return 0; }
long CSharp_IsosurfacePropertyHandler_buildProperties(void) { return 0; }
long CSharp_IsosurfacePropertyHandler_isValidPropertySet(void) { return 0; }
long CSharp_IsosurfacePropertyHandler_propertySetClassType(void) { return 0; }
long CSharp_IsosurfacePropertyHandler_propertyValue(void) { return 0; }
long CSharp_IsosurfacePropertyHandler_setPropertyValue(void) { return 0; }
long CSharp_Isosurface_ComputeFromVisibleParts_get(void) { return 0; }
long CSharp_Isosurface_ComputeFromVisibleParts_set(void) { return 0; }
long CSharp_Isosurface_Highlight_get(void) { return 0; }
long CSharp_Isosurface_Highlight_set(void) { return 0; }
long CSharp_Isosurface_IsPrecomputed_get(void) { return 0; }
long CSharp_Isosurface_IsoScalarResultId_get(void) { return 0; }
long CSharp_Isosurface_IsoScalarResultId_set(void) { return 0; }
double CSharp_Isosurface_IsoValue_get(void) { return 0.0; }
long CSharp_Isosurface_IsoValue_set(void) { return 0; }
long CSharp_Isosurface_MapContourLinesResultId_get(void) { return 0; }
long CSharp_Isosurface_MapContourLinesResultId_set(void) { return 0; }
long CSharp_Isosurface_MapScalarResultId_get(void) { return 0; }
long CSharp_Isosurface_MapScalarResultId_set(void) { return 0; }
long CSharp_Isosurface_MapVectorResultId_get(void) { return 0; }
long CSharp_Isosurface_MapVectorResultId_set(void) { return 0; }
double CSharp_Isosurface_Opacity_get(void) { return 0.0; }
long CSharp_Isosurface_Opacity_set(void) { return 0; }
void* CSharp_Isosurface_SWIGUpcast(void* self) { return self; }
double CSharp_Isosurface_SpecularIntensity_get(void) { return 0.0; }
long CSharp_Isosurface_SpecularIntensity_set(void) { return 0; }
long CSharp_Isosurface_Style_get(void) { return 0; }
long CSharp_Isosurface_Style_set(void) { return 0; }
long CSharp_Isosurface_SurfaceColor_get(void) { return 0; }
long CSharp_Isosurface_SurfaceColor_set(void) { return 0; }
long CSharp_Isosurface_SurfaceGeometryVisible_get(void) { return 0; }
long CSharp_Isosurface_SurfaceGeometryVisible_set(void) { return 0; }
long CSharp_Isosurface_Visible_get(void) { return 0; }
long CSharp_Isosurface_Visible_set(void) { return 0; }
long CSharp_Isosurface_data(void) { return 0; }
double CSharp_Isosurface_sampleScalarValue__SWIG_0(void) { return 0.0; }
double CSharp_Isosurface_sampleScalarValue__SWIG_1(void) { return 0.0; }
long CSharp_Isosurface_sampleVector__SWIG_0(void) { return 0; }
long CSharp_Isosurface_sampleVector__SWIG_1(void) { return 0; }
long CSharp_IsovolumeData_allScalarResults(void) { return 0; }
long CSharp_IsovolumeData_allTriangles(void) { return 0; }
long CSharp_IsovolumeData_allVectorResults(void) { return 0; }
long CSharp_IsovolumeData_allVertices(void) { return 0; }
long CSharp_Isovolume_ComputeFromVisibleParts_get(void) { return 0; }
long CSharp_Isovolume_ComputeFromVisibleParts_set(void) { return 0; }
long CSharp_Isovolume_Highlight_get(void) { return 0; }
long CSharp_Isovolume_Highlight_set(void) { return 0; }
long CSharp_Isovolume_IsPrecomputed_get(void) { return 0; }
long CSharp_Isovolume_IsoScalarResultId_get(void) { return 0; }
long CSharp_Isovolume_IsoScalarResultId_set(void) { return 0; }
long CSharp_Isovolume_MapScalarResultId_get(void) { return 0; }
long CSharp_Isovolume_MapScalarResultId_set(void) { return 0; }
long CSharp_Isovolume_MapVectorResultId_get(void) { return 0; }
long CSharp_Isovolume_MapVectorResultId_set(void) { return 0; }
double CSharp_Isovolume_MaximumIsoValue_get(void) { return 0.0; }
long CSharp_Isovolume_MaximumIsoValue_set(void) { return 0; }
double CSharp_Isovolume_MinimumIsoValue_get(void) { return 0.0; }
long CSharp_Isovolume_MinimumIsoValue_set(void) { return 0; }
double CSharp_Isovolume_Opacity_get(void) { return 0.0; }
long CSharp_Isovolume_Opacity_set(void) { return 0; }
void* CSharp_Isovolume_SWIGUpcast(void* self) { return self; }
double CSharp_Isovolume_SpecularIntensity_get(void) { return 0.0; }
long CSharp_Isovolume_SpecularIntensity_set(void) { return 0; }
long CSharp_Isovolume_Style_get(void) { return 0; }
long CSharp_Isovolume_Style_set(void) { return 0; }
long CSharp_Isovolume_TextureEnvironmentMapping_get(void) { return 0; }
long CSharp_Isovolume_TextureEnvironmentMapping_set(void) { return 0; }
long CSharp_Isovolume_TextureImage_get(void) { return 0; }
long CSharp_Isovolume_TextureImage_set(void) { return 0; }
long CSharp_Isovolume_Visible_get(void) { return 0; }
long CSharp_Isovolume_Visible_set(void) { return 0; }
long CSharp_Isovolume_VolumeColor_get(void) { return 0; }
long CSharp_Isovolume_VolumeColor_set(void) { return 0; }
long CSharp_Isovolume_VolumeGeometryVisible_get(void) { return 0; }
long CSharp_Isovolume_VolumeGeometryVisible_set(void) { return 0; }
long CSharp_Isovolume_data(void) { return 0; }
double CSharp_Isovolume_sampleScalarValue__SWIG_0(void) { return 0.0; }
double CSharp_Isovolume_sampleScalarValue__SWIG_1(void) { return 0.0; }
long CSharp_Isovolume_sampleVector__SWIG_0(void) { return 0; }
long CSharp_Isovolume_sampleVector__SWIG_1(void) { return 0; }
long CSharp_OpenGLContextGroup_ContextCount_get(void) { return 0; }
void* CSharp_OpenGLContextGroup_SWIGUpcast(void* self) { return self; }
long CSharp_OpenGLContextGroup_info(void) { return 0; }
long CSharp_OverlayColorLegendPropertyHandler_applyToScalarSettings(void) { return 0; }
long CSharp_OverlayColorLegendPropertyHandler_buildProperties(void) { return 0; }
long CSharp_OverlayColorLegendPropertyHandler_decodeContext(void) { return 0; }
long CSharp_OverlayColorLegendPropertyHandler_encodeContext(void) { return 0; }
long CSharp_OverlayColorLegendPropertyHandler_isValidPropertySet(void) { return 0; }
long CSharp_OverlayColorLegendPropertyHandler_propertySetClassType(void) { return 0; }
long CSharp_OverlayColorLegendPropertyHandler_propertyValue(void) { return 0; }
long CSharp_OverlayColorLegendPropertyHandler_setPropertyValue(void) { return 0; }
long CSharp_PartHitItemsArr_Add(void) { return 0; }
long CSharp_PartHitItemsArr_AddRange(void) { return 0; }
long CSharp_PartHitItemsArr_Clear(void) { return 0; }
long CSharp_PartHitItemsArr_GetRange(void) { return 0; }
long CSharp_PartHitItemsArr_Insert(void) { return 0; }
long CSharp_PartHitItemsArr_InsertRange(void) { return 0; }
long CSharp_PartHitItemsArr_RemoveAt(void) { return 0; }
long CSharp_PartHitItemsArr_RemoveRange(void) { return 0; }
long CSharp_PartHitItemsArr_Repeat(void) { return 0; }
long CSharp_PartHitItemsArr_Reverse__SWIG_0(void) { return 0; }
long CSharp_PartHitItemsArr_Reverse__SWIG_1(void) { return 0; }
long CSharp_PartHitItemsArr_SetRange(void) { return 0; }
long CSharp_PartHitItemsArr_capacity(void) { return 0; }
long CSharp_PartHitItemsArr_getitem(void) { return 0; }
long CSharp_PartHitItemsArr_getitemcopy(void) { return 0; }
long CSharp_PartHitItemsArr_reserve(void) { return 0; }
long CSharp_PartHitItemsArr_setitem(void) { return 0; }
long CSharp_PartHitItemsArr_size(void) { return 0; }
long CSharp_PartHitItems_ItemIndexArr_get(void) { return 0; }
long CSharp_PartHitItems_part(void) { return 0; }
long CSharp_PartHitItems_polylineSubIndexArr(void) { return 0; }
long CSharp_PartHitItems_vertexIndexArr(void) { return 0; }
long CSharp_PartPtrArr_Add(void) { return 0; }
long CSharp_PartPtrArr_AddRange(void) { return 0; }
long CSharp_PartPtrArr_Clear(void) { return 0; }
long CSharp_PartPtrArr_Contains(void) { return 0; }
long CSharp_PartPtrArr_GetRange(void) { return 0; }
long CSharp_PartPtrArr_IndexOf(void) { return 0; }
long CSharp_PartPtrArr_Insert(void) { return 0; }
long CSharp_PartPtrArr_InsertRange(void) { return 0; }
long CSharp_PartPtrArr_LastIndexOf(void) { return 0; }
long CSharp_PartPtrArr_Remove(void) { return 0; }
long CSharp_PartPtrArr_RemoveAt(void) { return 0; }
long CSharp_PartPtrArr_RemoveRange(void) { return 0; }
long CSharp_PartPtrArr_Repeat(void) { return 0; }
long CSharp_PartPtrArr_Reverse__SWIG_0(void) { return 0; }
long CSharp_PartPtrArr_Reverse__SWIG_1(void) { return 0; }
long CSharp_PartPtrArr_SetRange(void) { return 0; }
long CSharp_PartPtrArr_capacity(void) { return 0; }
long CSharp_PartPtrArr_getitem(void) { return 0; }
long CSharp_PartPtrArr_getitemcopy(void) { return 0; }
long CSharp_PartPtrArr_reserve(void) { return 0; }
long CSharp_PartPtrArr_setitem(void) { return 0; }
long CSharp_PartPtrArr_size(void) { return 0; }
long CSharp_PartSettingsPropertyHandler_applyToPartSettings(void) { return 0; }
long CSharp_PartSettingsPropertyHandler_buildProperties(void) { return 0; }
long CSharp_PartSettingsPropertyHandler_decodeContext(void) { return 0; }
long CSharp_PartSettingsPropertyHandler_encodeContext(void) { return 0; }
long CSharp_PartSettingsPropertyHandler_isValidPropertySet(void) { return 0; }
long CSharp_PartSettingsPropertyHandler_propertySetClassType(void) { return 0; }
long CSharp_PartSettingsPropertyHandler_propertyValue(void) { return 0; }
long CSharp_PartSettingsPropertyHandler_setPropertyValue(void) { return 0; }
void* CSharp_PartSettings_SWIGUpcast(void* self) { return self; }
void* CSharp_Part_SWIGUpcast(void* self) { return self; }
long CSharp_ScalarSettingsPropertyHandler_applyToScalarSettings(void) { return 0; }
long CSharp_ScalarSettingsPropertyHandler_buildProperties(void) { return 0; }
long CSharp_ScalarSettingsPropertyHandler_decodeContext(void) { return 0; }
long CSharp_ScalarSettingsPropertyHandler_encodeContext(void) { return 0; }
long CSharp_ScalarSettingsPropertyHandler_isValidPropertySet(void) { return 0; }
long CSharp_ScalarSettingsPropertyHandler_propertySetClassType(void) { return 0; }
long CSharp_ScalarSettingsPropertyHandler_propertyValue(void) { return 0; }
long CSharp_ScalarSettingsPropertyHandler_setPropertyValue(void) { return 0; }
void* CSharp_ScalarSettings_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelExport_module_ExportCgeo_save(void) { return 0; }
long CSharp_SytavelExport_module_ExportComponent_initialize(void) { return 0; }
long CSharp_SytavelExport_module_ExportComponent_isEvaluationVersion(void) { return 0; }
long CSharp_SytavelExport_module_ExportComponent_isInitialized(void) { return 0; }
long CSharp_SytavelExport_module_ExportComponent_licenseNumber(void) { return 0; }
long CSharp_SytavelExport_module_ExportComponent_version(void) { return 0; }
long CSharp_SytavelExport_module_ExportComponent_versionString(void) { return 0; }
long CSharp_SytavelExport_module_ExportConstantRemoteModel_dataFormatVersion(void) { return 0; }
long CSharp_SytavelExport_module_ExportConstantRemoteModel_save(void) { return 0; }
long CSharp_SytavelExport_module_ExportConstantRemoteModel_setDefaultCamera(void) { return 0; }
long CSharp_SytavelExport_module_ExportConstantRemoteModel_setDefaultParticleTraceStepCount(void) { return 0; }
long CSharp_SytavelExport_module_ExportConstantRemoteModel_setModel(void) { return 0; }
long CSharp_SytavelExport_module_ExportDataSourceVTFx_setCompressionLevel(void) { return 0; }
long CSharp_SytavelExport_module_ExportDataSourceVTFx_setCreateSignature(void) { return 0; }
long CSharp_SytavelExport_module_ExportDataSourceVTFx_setExportSurfaceOnly(void) { return 0; }
long CSharp_SytavelExport_module_ExportDataSourceVTFx_setPassword(void) { return 0; }
long CSharp_SytavelExport_module_ExportDataSourceVTFx_setRelativeDisplacements(void) { return 0; }
long CSharp_SytavelExport_module_ExportDataSourceVTFx_setVendorNameAndApplication(void) { return 0; }
long CSharp_SytavelExport_module_ExportDataSourceVTFx_setWriteAsciiDataFiles(void) { return 0; }
long CSharp_SytavelExport_module_ExportDataSourceVTFx_write__SWIG_0(void) { return 0; }
long CSharp_SytavelExport_module_ExportDataSourceVTFx_write__SWIG_1(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_addPlotData(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_addProperties(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_addResources(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_addUserTextFile(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_appendCase__SWIG_0(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_appendCase__SWIG_1(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_clearPropertiesAndResources(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_close(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_saveCase__SWIG_0(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_saveCase__SWIG_1(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setCaseDescription(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setCaseName(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setCompressionLevel(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setCreateSignature(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setCustomLogo(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setExportRelativeValues(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setPassword(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setRelativeDisplacements(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setSnapshotImage(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setStartAnimation(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setVendorNameAndApplication(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setVisiblePartsOnly(void) { return 0; }
long CSharp_SytavelExport_module_ExportVTFx_setWriteAsciiDataFiles(void) { return 0; }
long CSharp_SytavelExport_module_PropertyBuilderPlot2d_addFromPlot2d(void) { return 0; }
long CSharp_SytavelExport_module_PropertyBuilderVTFx_addAnimatedCuttingPlane(void) { return 0; }
long CSharp_SytavelExport_module_PropertyBuilderVTFx_addAnimationFirstFrameDelay(void) { return 0; }
long CSharp_SytavelExport_module_PropertyBuilderVTFx_addAnimationLastFrameDelay(void) { return 0; }
long CSharp_SytavelExport_module_PropertyBuilderVTFx_addDefaultFramesPerSecond(void) { return 0; }
long CSharp_SytavelExport_module_PropertyBuilderVTFx_addFromModel(void) { return 0; }
long CSharp_SytavelExport_module_PropertyBuilderVTFx_addFromView(void) { return 0; }
long CSharp_SytavelExport_module_PropertyBuilderVTFx_addNumberOfParticleTraceAnimationSteps(void) { return 0; }
long CSharp_SytavelExport_module_PropertyBuilderVTFx_addStartAnimation(void) { return 0; }
long CSharp_SytavelExport_module_PropertyBuilderVTFx_addViewTitle(void) { return 0; }
void CSharp_SytavelExport_module_delete_ExportCgeo(void* self) { free(self); }
void CSharp_SytavelExport_module_delete_ExportComponent(void* self) { free(self); }
void CSharp_SytavelExport_module_delete_ExportConstantRemoteModel(void* self) { free(self); }
void CSharp_SytavelExport_module_delete_ExportDataSourceVTFx(void* self) { free(self); }
void CSharp_SytavelExport_module_delete_ExportVTFx(void* self) { free(self); }
void CSharp_SytavelExport_module_delete_PropertyBuilderPlot2d(void* self) { free(self); }
void CSharp_SytavelExport_module_delete_PropertyBuilderVTFx(void* self) { free(self); }
void* CSharp_SytavelExport_module_new_ExportCgeo(void) { return calloc(1, 256); }
void* CSharp_SytavelExport_module_new_ExportConstantRemoteModel(void) { return calloc(1, 256); }
void* CSharp_SytavelExport_module_new_ExportDataSourceVTFx(void) { return calloc(1, 256); }
void* CSharp_SytavelExport_module_new_ExportVTFx__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelExport_module_new_ExportVTFx__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelExport_module_new_PropertyBuilderPlot2d(void) { return calloc(1, 256); }
void* CSharp_SytavelExport_module_new_PropertyBuilderVTFx(void) { return calloc(1, 256); }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_boolValue(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_count(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_dataType(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_description(void) { return 0; }
double CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_doubleValue(void) { return 0.0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_key(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_keyIndex(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_providerIdString(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_setBoolValue(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_setDescription(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_setDoubleValue(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_setStringValue(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_stringValue(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsMarc_setUsesMentatLinearExtrapolation(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsMarc_usesMentatLinearExtrapolation(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_includesProcessorBoundaryParts(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_loadsBoundaryParts(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_providesNodeAveragedResults(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_setIncludesProcessorBoundaryParts(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_setLoadsBoundaryParts(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_setProvidesNodeAveragedResults(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsPtc_createsInternalTets(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettingsPtc_setCreateInternalTets(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_addDataProviderSettings(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_clearExcludedElementCategories(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_dataProviderSettingsCount(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_dataProviderSettings__SWIG_0(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_enableGlobalCoordinateTransformation(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_ensuresUniqueResultsNames(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_excludeElementCategory(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_excludedElementCategories(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_isGlobalCoordinateTransformationEnabled(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_marc(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_openFoam(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_ptc(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_setEnsuresUniqueResultNames(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_setUsesUndefinedResults(void) { return 0; }
long CSharp_SytavelImportCae_module_ReaderSettings_usesUndefinedResults(void) { return 0; }
void* CSharp_SytavelImportCae_module_StateLinearCombination_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelImportCae_module_StateLinearCombination_build(void) { return 0; }
long CSharp_SytavelImportCae_module_StateLinearCombination_deleteBuildFolder(void) { return 0; }
long CSharp_SytavelImportCae_module_StateLinearCombination_setBuildFolderLocation(void) { return 0; }
long CSharp_SytavelImportCae_module_StateLinearCombination_setSourceStateWeights(void) { return 0; }
long CSharp_SytavelImportCae_module_StateLinearCombination_setUseParallelComputation(void) { return 0; }
long CSharp_SytavelImportCae_module_StateLinearCombination_write(void) { return 0; }
void CSharp_SytavelImportCae_module_delete_ReaderSettings(void* self) { free(self); }
void CSharp_SytavelImportCae_module_delete_ReaderSettingsDataProvider(void* self) { free(self); }
void CSharp_SytavelImportCae_module_delete_ReaderSettingsMarc(void* self) { free(self); }
void CSharp_SytavelImportCae_module_delete_ReaderSettingsOpenFoam(void* self) { free(self); }
void CSharp_SytavelImportCae_module_delete_ReaderSettingsPtc(void* self) { free(self); }
void CSharp_SytavelImportCae_module_delete_StateLinearCombination(void* self) { free(self); }
void* CSharp_SytavelImportCae_module_new_ReaderSettings(void) { return calloc(1, 256); }
void* CSharp_SytavelImportCae_module_new_ReaderSettingsDataProvider__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelImportCae_module_new_ReaderSettingsDataProvider__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelImportCae_module_new_ReaderSettingsMarc(void) { return calloc(1, 256); }
void* CSharp_SytavelImportCae_module_new_ReaderSettingsOpenFoam(void) { return calloc(1, 256); }
void* CSharp_SytavelImportCae_module_new_ReaderSettingsPtc(void) { return calloc(1, 256); }
void* CSharp_SytavelImportCae_module_new_StateLinearCombination(void) { return calloc(1, 256); }
long CSharp_SytavelPlot2d_module_AxisSettings_AxisColor_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_AxisColor_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_DrawGridLines_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_DrawGridLines_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_GridLinesColor_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_GridLinesColor_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_UseAutoRange_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_UseAutoRange_set(void) { return 0; }
double CSharp_SytavelPlot2d_module_AxisSettings_XAxisRangeMaximum_get(void) { return 0.0; }
double CSharp_SytavelPlot2d_module_AxisSettings_XAxisRangeMinimum_get(void) { return 0.0; }
long CSharp_SytavelPlot2d_module_AxisSettings_XAxisTitle_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_XAxisTitle_set(void) { return 0; }
double CSharp_SytavelPlot2d_module_AxisSettings_YAxisRangeMaximum_get(void) { return 0.0; }
double CSharp_SytavelPlot2d_module_AxisSettings_YAxisRangeMinimum_get(void) { return 0.0; }
long CSharp_SytavelPlot2d_module_AxisSettings_YAxisTitle_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_YAxisTitle_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_forceRangeUpdate(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_setXAxisRange(void) { return 0; }
long CSharp_SytavelPlot2d_module_AxisSettings_setYAxisRange(void) { return 0; }
long CSharp_SytavelPlot2d_module_Curve_Color_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_Curve_Color_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_Curve_Title_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_Curve_Title_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_Curve_ValueCount_get(void) { return 0; }
double CSharp_SytavelPlot2d_module_Curve_XValuesMaximum_get(void) { return 0.0; }
double CSharp_SytavelPlot2d_module_Curve_XValuesMinimum_get(void) { return 0.0; }
long CSharp_SytavelPlot2d_module_Curve_XValues_get(void) { return 0; }
double CSharp_SytavelPlot2d_module_Curve_YValuesMaximum_get(void) { return 0.0; }
double CSharp_SytavelPlot2d_module_Curve_YValuesMinimum_get(void) { return 0.0; }
long CSharp_SytavelPlot2d_module_Curve_YValues_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_Curve_setValues(void) { return 0; }
long CSharp_SytavelPlot2d_module_Curve_value(void) { return 0; }
long CSharp_SytavelPlot2d_module_MarkerLine_Color_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_MarkerLine_Color_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_MarkerLine_DrawLine_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_MarkerLine_DrawLine_set(void) { return 0; }
double CSharp_SytavelPlot2d_module_MarkerLine_Value_get(void) { return 0.0; }
long CSharp_SytavelPlot2d_module_MarkerLine_Value_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_BackgroundColor_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_BackgroundColor_set(void) { return 0; }
double CSharp_SytavelPlot2d_module_OverlayPlot_BackgroundOpacity_get(void) { return 0.0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_BackgroundOpacity_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_BorderColor_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_BorderColor_set(void) { return 0; }
double CSharp_SytavelPlot2d_module_OverlayPlot_BorderWidth_get(void) { return 0.0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_BorderWidth_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_CurveCount_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_DrawBackground_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_DrawBackground_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_DrawBorder_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_DrawBorder_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_DrawCurveLegend_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_DrawCurveLegend_set(void) { return 0; }
void* CSharp_SytavelPlot2d_module_OverlayPlot_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelPlot2d_module_OverlayPlot_TextColor_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_TextColor_set(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_Title_get(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_Title_set(void) { return 0; }
double CSharp_SytavelPlot2d_module_OverlayPlot_XValuesMaximum_get(void) { return 0.0; }
double CSharp_SytavelPlot2d_module_OverlayPlot_XValuesMinimum_get(void) { return 0.0; }
double CSharp_SytavelPlot2d_module_OverlayPlot_YValuesMaximum_get(void) { return 0.0; }
double CSharp_SytavelPlot2d_module_OverlayPlot_YValuesMinimum_get(void) { return 0.0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_addCurve(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_axisSettings(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_castFromBaseClass(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_curve(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_markerLine(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_removeAllCurves(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_removeCurve(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_setFont(void) { return 0; }
long CSharp_SytavelPlot2d_module_OverlayPlot_setSize(void) { return 0; }
void CSharp_SytavelPlot2d_module_delete_AxisSettings(void* self) { free(self); }
void CSharp_SytavelPlot2d_module_delete_Curve(void* self) { free(self); }
void CSharp_SytavelPlot2d_module_delete_MarkerLine(void* self) { free(self); }
void CSharp_SytavelPlot2d_module_delete_OverlayPlot(void* self) { free(self); }
void* CSharp_SytavelPlot2d_module_new_Curve(void) { return calloc(1, 256); }
void* CSharp_SytavelPlot2d_module_new_OverlayPlot(void) { return calloc(1, 256); }
long CSharp_SytavelReport_module_FieldValuesGenerator_getFieldValuesFromModel(void) { return 0; }
long CSharp_SytavelReport_module_ReportComponent_initialize(void) { return 0; }
long CSharp_SytavelReport_module_ReportComponent_isInitialized(void) { return 0; }
long CSharp_SytavelReport_module_ReportComponent_version(void) { return 0; }
long CSharp_SytavelReport_module_ReportComponent_versionString(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorHtml_generate(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorHtml_setGenericSnapshotIndices(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorHtml_setReferenceRepository(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorHtml_setUse3dPlugin(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorHtml_summarize(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorHtml_validate(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorPowerPoint_generate(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorPowerPoint_setEmbedVTFx(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorPowerPoint_setGenericSnapshotIndices(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorPowerPoint_setReferenceRepository(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorPowerPoint_setUse3dPlugin(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorPowerPoint_summarize(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorPowerPoint_validate(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorWord_generate(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorWord_setEmbedVTFx(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorWord_setGenericSnapshotIndices(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorWord_setReferenceRepository(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorWord_setUse3dPlugin(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorWord_summarize(void) { return 0; }
long CSharp_SytavelReport_module_ReportCreatorWord_validate(void) { return 0; }
void* CSharp_SytavelReport_module_Repository_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelReport_module_Repository_SnapshotCount_get(void) { return 0; }
long CSharp_SytavelReport_module_Repository_addSnapshot(void) { return 0; }
long CSharp_SytavelReport_module_Repository_loadRepository(void) { return 0; }
long CSharp_SytavelReport_module_Repository_removeAllSnapshots(void) { return 0; }
long CSharp_SytavelReport_module_Repository_removeSnapshot(void) { return 0; }
long CSharp_SytavelReport_module_Repository_saveRepository(void) { return 0; }
long CSharp_SytavelReport_module_Repository_snapshot(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_CloudViewerUrl_get(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_CloudViewerUrl_set(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_Description_get(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_Description_set(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_FieldValues_get(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_FieldValues_set(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_Image_get(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_Image_set(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_ModelVTFx_get(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_ModelVTFx_set(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_Name_get(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_Name_set(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_OriginalModelPath_get(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_OriginalModelPath_set(void) { return 0; }
void* CSharp_SytavelReport_module_Snapshot_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelReport_module_Snapshot_Table_get(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_Table_set(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_Title_get(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_Title_set(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_Type_get(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_expandedDescription(void) { return 0; }
long CSharp_SytavelReport_module_Snapshot_setModelVTFxFromFile(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_Add(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_Clear(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_ContainsKey(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_Remove(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_create_iterator_begin(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_destroy_iterator(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_empty(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_get_next_key(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_getitem(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_setitem(void) { return 0; }
long CSharp_SytavelReport_module_StrStrMap_size(void) { return 0; }
long CSharp_SytavelReport_module_Table_ChartXAxisTitle_get(void) { return 0; }
long CSharp_SytavelReport_module_Table_ChartXAxisTitle_set(void) { return 0; }
long CSharp_SytavelReport_module_Table_ChartYAxisTitle_get(void) { return 0; }
long CSharp_SytavelReport_module_Table_ChartYAxisTitle_set(void) { return 0; }
long CSharp_SytavelReport_module_Table_ColumnCount_get(void) { return 0; }
long CSharp_SytavelReport_module_Table_RowCount_get(void) { return 0; }
void* CSharp_SytavelReport_module_Table_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelReport_module_Table_setValue(void) { return 0; }
long CSharp_SytavelReport_module_Table_value(void) { return 0; }
void CSharp_SytavelReport_module_delete_FieldValuesGenerator(void* self) { free(self); }
void CSharp_SytavelReport_module_delete_ReportComponent(void* self) { free(self); }
void CSharp_SytavelReport_module_delete_ReportCreatorHtml(void* self) { free(self); }
void CSharp_SytavelReport_module_delete_ReportCreatorPowerPoint(void* self) { free(self); }
void CSharp_SytavelReport_module_delete_ReportCreatorWord(void* self) { free(self); }
void CSharp_SytavelReport_module_delete_Repository(void* self) { free(self); }
void CSharp_SytavelReport_module_delete_Snapshot(void* self) { free(self); }
void CSharp_SytavelReport_module_delete_StrStrMap(void* self) { free(self); }
void CSharp_SytavelReport_module_delete_Table(void* self) { free(self); }
void* CSharp_SytavelReport_module_new_ReportCreatorHtml(void) { return calloc(1, 256); }
void* CSharp_SytavelReport_module_new_ReportCreatorPowerPoint(void) { return calloc(1, 256); }
void* CSharp_SytavelReport_module_new_ReportCreatorWord(void) { return calloc(1, 256); }
void* CSharp_SytavelReport_module_new_Repository(void) { return calloc(1, 256); }
void* CSharp_SytavelReport_module_new_Snapshot(void) { return calloc(1, 256); }
void* CSharp_SytavelReport_module_new_StrStrMap__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelReport_module_new_StrStrMap__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelReport_module_new_Table__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelReport_module_new_Table__SWIG_1(void) { return calloc(1, 256); }
long CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_applyToBackground(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_buildProperties(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_isValidPropertySet(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_propertySetClassType(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_propertyValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_setPropertyValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_AboveRangeColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_AboveRangeColor_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ColorMapper_AboveRangeOpacity_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_AboveRangeOpacity_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_BelowRangeColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_BelowRangeColor_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ColorMapper_BelowRangeOpacity_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_BelowRangeOpacity_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_CustomContinuousColors_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_CustomContinuousValues_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_FilledContoursColors_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_FilledContoursLevelValues_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_NumberOfFilledContoursColors_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_ColorMapper_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_Scheme_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_Scheme_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_Type_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_UndefinedColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_UndefinedColor_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ColorMapper_UndefinedOpacity_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_UndefinedOpacity_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_customContinuousTickMarks(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_setCustomContinuousColorsAtValues(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_setCustomContinuousTickMarks(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_setCustomFilledContoursColors(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_setTextureSize(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_setTypeContinuous(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_setTypeFilledContours(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ColorMapper_setTypeFilledContoursUniform(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ContourLines_LevelCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ContourLines_LevelCount_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ContourLines_LineColorMode_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ContourLines_LineColorMode_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ContourLines_LineWidth_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ContourLines_LineWidth_set(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_ContourLines_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_ContourLines_SingleColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ContourLines_SingleColor_set(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_CustomResultFunction_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_CustomResultFunction_inputCount(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultFunction_inputDimension(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultFunction_outputDimension(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultFunction_setInputDimensions(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultFunction_setOutputDimension(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_displacements_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_displacements_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_scalars_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_scalars_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_symmetricTensors_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_symmetricTensors_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_vectors_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_vectors_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_displacement_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_displacement_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_scalar_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_scalar_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_symmetricTensor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_symmetricTensor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_vector_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_vector_set(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_CustomResultGenerator_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_argumentCount(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_argumentType(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_function(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_generate(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_hasFunction(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_setArgumentType(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CustomResultGenerator_setFunction(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneAnimation_generateAnimation(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneAnimation_setFrameCount(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneAnimation_setPerFrameDistance(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allLines(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allLinesSourceElementIndices(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allLinesSourcePartIndices(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allScalarResults(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allTriangles(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allTrianglesSourceElementIndices(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allTrianglesSourcePartIndices(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allVectorResults(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allVertices(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Clipping_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Clipping_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_ComputeFromVisibleParts_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_ComputeFromVisibleParts_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_GridLinesVisible_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_GridLinesVisible_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Highlight_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Highlight_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_IsPrecomputed_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_MapScalarResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_MapScalarResultId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_MapVectorResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_MapVectorResultId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Normal_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Normal_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_CuttingPlane_Opacity_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Opacity_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_PlaneSurfaceVisible_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_PlaneSurfaceVisible_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Point_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Point_set(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_CuttingPlane_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Style_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Style_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_SurfaceColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_SurfaceColor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_TransformationMatrixFrameCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_UseSourcePartColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_UseSourcePartColor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_VectorGridSpacingMode_get(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_CuttingPlane_VectorGridSpacing_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Visible_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_Visible_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_alsoComputeFromUndeformedModel(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_crinkleCutSurface(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_data(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_frameTransformationMatrix(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_mapContourLinesResultId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_partData(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_projectVectorsOnPlane(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_CuttingPlane_sampleScalarValue__SWIG_0(void) { return 0.0; }
double CSharp_SytavelUnstructGrid_module_CuttingPlane_sampleScalarValue__SWIG_1(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_sampleVector__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_sampleVector__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_setAlsoComputeFromUndeformedModel(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_setCrinkleCutSurface(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_setMapContourLinesResultId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_setPerFrameTransformationMatrices(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_setProjectVectorsOnPlane(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_setSpecularIntensity(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_CuttingPlane_setVectorGridSpacing(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_CuttingPlane_specularIntensity(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createAllElementsInPart(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createAllVisibleElements(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createFromPlane(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createFromPlanes(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createFromPolygon(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createFromRegion(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetItem_ElementIndex_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetItem_ElementIndex_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetItem_GeometryId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetItem_GeometryId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetItem_PartId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSetItem_PartId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_Id_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_ItemCount_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataElementSet_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_addItem(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_addItems(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_intersect(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_isEqual(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_item(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_itemIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_removeAllItems(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_removeItem(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_subtract(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElementSet_unionWith(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_ElementCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_ElementNodeCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_ElementSurfaceCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_HasElementIds_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataElements_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataElements_UserPropertyCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_addElementInt(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_addElement__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_addElement__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_addElementsInt(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_addElements__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_addElements__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_edgesPerElement(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_elementId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_elementIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_elementNodes(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_elementType(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_nodesPerElement(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_removeAllElements(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_reserve(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_setElementId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_setUserProperty(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_singleElementType(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_surfacesPerElement(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataElements_userProperty(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataGeometry_PartCount_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataGeometry_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataGeometry_addPart(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataGeometry_id(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataGeometry_part(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataGeometry_partIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataGeometry_removeAllParts(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataGeometry_removeEmptyParts(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSetGenerator_createAllNodes(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSetGenerator_createFromPolygon(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSetGenerator_createFromRegion(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSetItem_GeometryId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSetItem_GeometryId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSetItem_NodeIndex_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSetItem_NodeIndex_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSetItem_PartId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSetItem_PartId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_Id_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_ItemCount_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataNodeSet_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_addItem(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_addItems(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_intersect(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_isEqual(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_item(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_itemIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_removeAllItems(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_removeItem(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_subtract(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodeSet_unionWith(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_HasNodeIds_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_NodeCount_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataNodes_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataNodes_ids(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_node(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_nodeId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_nodeIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_resize(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_setNode(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_setNodeId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_setNodeIds__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_setNodeIds__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_setNodesFloat(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_setNodes__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_setNodes__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataNodes_values(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartDisplacement_Count_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataPartDisplacement_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataPartDisplacement_resize(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartDisplacement_setValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartDisplacement_setValuesFloat(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartDisplacement_setValues__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartDisplacement_setValues__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartDisplacement_value(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartDisplacement_values(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartScalar_Count_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartScalar_HasNodeAverageValues_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataPartScalar_SWIGUpcast(void* self) { return self; }
double CSharp_SytavelUnstructGrid_module_DataPartScalar_nodeAverageValue(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_DataPartScalar_resize(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartScalar_setValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartScalar_setValuesFloat(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartScalar_setValues__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartScalar_setValues__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartScalar_updateMinMax(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_DataPartScalar_value(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_DataPartScalar_valueRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartScalar_values(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_Count_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_resize(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_setValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_setValueUndefined(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_setValues__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_setValues__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_value(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVector_Count_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataPartVector_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataPartVector_magnitudeRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVector_resize(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVector_setValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVector_setValueUndefined(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVector_setValuesFloat(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVector_setValues__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVector_setValues__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVector_value(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVector_values(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVisibility_Count_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataPartVisibility_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataPartVisibility_resize(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVisibility_setValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVisibility_setValues(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPartVisibility_value(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPart_PartId_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataPart_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataPart_elements(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPart_nodes(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPart_setElements(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataPart_setNodes(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataReader_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataReader_close(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_director_connect(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_geometryCount(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_hasNewGeometryForEachState(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_hasNewGeometryForEachStateSwigExplicitDataReader(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_initializeDirectory(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_isSupportedFileFormat(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_open(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readDisplacementResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readDisplacementResultSwigExplicitDataReader(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readGeometry(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readScalarResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readScalarResultSwigExplicitDataReader(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readSymmetricTensorResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readSymmetricTensorResultSwigExplicitDataReader(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readTransformationResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readTransformationResultSwigExplicitDataReader(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readVectorResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataReader_readVectorResultSwigExplicitDataReader(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultDisplacement_PartCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultDisplacement_ResultId_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataResultDisplacement_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataResultDisplacement_addPart(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultDisplacement_deriveScalar(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultDisplacement_deriveVector(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultDisplacement_part(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultDisplacement_removeAllParts(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_DisplacementCount_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataResultGroup_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_ScalarCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_SymmetricTensorCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_VectorCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_addDisplacement(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_addScalar(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_addSymmetricTensor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_addVector(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_displacement(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_displacementIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_geometry(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_removeAllDisplacements(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_removeAllScalars(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_removeAllSymmetricTensors(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_removeAllVectors(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_removeTransformation(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_removeVisibility(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_scalar(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_scalarIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_setTransformation(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_setVisibility(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_symmetricTensor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_symmetricTensorIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_transformation(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_vector(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_vectorIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultGroup_visibility(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultScalar_PartCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultScalar_ResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultScalar_ResultMapping_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataResultScalar_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataResultScalar_addPart(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultScalar_computeNodeAverage(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultScalar_part(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultScalar_removeAllParts(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_PartCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_ResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_ResultMapping_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_addPart(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_deriveScalar(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_deriveVector(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_part(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_removeAllParts(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultTransformation_PartCount_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataResultTransformation_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataResultTransformation_addPart(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultTransformation_part(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataResultTransformation_removeAllParts(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataResultVector_SWIGUpcast(void* self) { return self; }
void* CSharp_SytavelUnstructGrid_module_DataResultVisibility_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_GeometryCountPerState_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataSourceDirectory_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_clear(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_customResultBaseDependencies(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_customResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_derivedScalarResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_derivedVectorResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_displacementResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findDisplacementResultInfo__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findDisplacementResultInfo__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findPartInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findResultInfo__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findResultInfo__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findScalarResultInfo__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findScalarResultInfo__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findSectionInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findSetInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findStateGroupInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findStateInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findSymmetricTensorResultInfo__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findSymmetricTensorResultInfo__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findVectorResultInfo__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findVectorResultInfo__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_hasDisplacementResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_hasResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_hasScalarResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_hasSymmetricTensorResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_hasVectorResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_partInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllDisplacementResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllPartInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllScalarResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllSetInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllStateGroupInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllStateInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllSymmetricTensorResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllVectorResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeCustomResultInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeSetInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_resultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_resultNatures(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_scalarResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_sectionInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setCustomResultInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setDisplacementResultInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setPartInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setResultInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setScalarResultInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setSetInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setStateGroupInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setStateInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setSymmetricTensorResultInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setTransformationResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setVectorResultInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setVisibilityResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_simulationInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_stateGroupInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_stateInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_symmetricTensorResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_transformationResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_ungroupedStateInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_vectorResultInfos(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceDirectory_visibilityResult(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataSourceInterface_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_castFromBaseClass(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_close(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_description(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_discardState(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_displacementRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_loadCustomResultBaseDependencies(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_loadResultCalculatorPlugin(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_loadState(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_open__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_open__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_primaryFilename(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_scalarRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_supportsResultCalculatorPlugins(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceInterface_vectorRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceMemory_GeometryCountPerState_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataSourceMemory_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataSourceMemory_addState(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceMemory_castFromBaseClass(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceMemory_removeAllStates(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceMemory_updateAllDerivedResults(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceMemory_updateDerivedResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceMemory_updateDirectoryFromStates(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataSourceReader_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataSourceReader_close(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceReader_loadState(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceReader_open__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceReader_open__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceReader_reload__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceReader_reload__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceReader_scalarRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceReader_vectorRange(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataSourceVTF_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTF_isExpressFile(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTF_isVTFFile(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_IsDisplayModelOnly_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_IsOpen_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_PlotDataCount_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataSourceVTFx_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_caseDescription(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_caseId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_caseName(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_caseProperties(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_castFromBaseClass(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_close(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_isVTFxFile(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCaseById__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCaseById__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCase__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCase__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCase__SWIG_2(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCase__SWIG_3(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_open__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_open__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_plotDataName(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_plotDataVariableCount(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_plotDataVariableName(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_plotDataVariableValues(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_setPassword(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataSourceVTFx_setReadShellsOnly(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataSource_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_DisplacementResultIds_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_ScalarResultIds_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_VectorResultIds_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_loadTransformationResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_setDisplacementResultIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_setIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_setLoadTransformationResult(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_setResultIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_setScalarResultIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_setSetIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_setSymmetricTensorResultIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_setVectorResultIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataStateSpec_symmetricTensorResultIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataState_GeometryCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataState_Id_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DataState_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_DataState_findPart(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataState_firstGeometry(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataState_geometry(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataState_results(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataState_resultsFirstGeometry(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_DataState_setGeometry(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_DisplacementSettings_SWIGUpcast(void* self) { return self; }
double CSharp_SytavelUnstructGrid_module_DisplacementSettings_ScaleFactor_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_DisplacementSettings_ScaleFactor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_allElementCentroids(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementAndSurfaceIndexFromElementSurfaceIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementCentroid(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementContainingCoordinate(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementCoordinates(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementEdges(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementNeighbor__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementNeighbor__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementNeighbor__SWIG_2(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementStartIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementSurfaceCentroid(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementSurfaceCoordinates(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementSurfaceIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementSurfaceTriangles(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementSurfaceVertices(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementVertices(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ElementsQuery_elementVolume(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementsContainingEdge(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_elementsContainingNode(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ElementsQuery_mapScalarResult(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_mapScalarResults(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_nodeCoordinate(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_nodeIndexFromElementNodeIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ElementsQuery_setDisplacements(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Error_ErrorCode_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Error_ErrorCode_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Error_safeSetErrorCode(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_IsOpen_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_IsosurfaceData_allScalarResults(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_IsosurfaceData_allTriangles(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_IsosurfaceData_allVectorResults(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_IsosurfaceData_allVertices(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_ComputeFromVisibleParts_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_ComputeFromVisibleParts_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_Highlight_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_Highlight_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_IsPrecomputed_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_IsoScalarResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_IsoScalarResultId_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_Isosurface_IsoValue_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_IsoValue_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_MapScalarResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_MapScalarResultId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_MapVectorResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_MapVectorResultId_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_Isosurface_Opacity_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_Opacity_set(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_Isosurface_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_Isosurface_Style_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_Style_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_SurfaceColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_SurfaceColor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_SurfaceGeometryVisible_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_SurfaceGeometryVisible_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_Visible_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_Visible_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_data(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_mapContourLinesResultId(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_Isosurface_sampleScalarValue__SWIG_0(void) { return 0.0; }
double CSharp_SytavelUnstructGrid_module_Isosurface_sampleScalarValue__SWIG_1(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_sampleVector__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_sampleVector__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_setMapContourLinesResultId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isosurface_setSpecularIntensity(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_Isosurface_specularIntensity(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_IsovolumeData_allScalarResults(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_IsovolumeData_allTriangles(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_IsovolumeData_allVectorResults(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_IsovolumeData_allVertices(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_ComputeFromVisibleParts_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_ComputeFromVisibleParts_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_Highlight_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_Highlight_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_IsPrecomputed_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_IsoScalarResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_IsoScalarResultId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_MapScalarResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_MapScalarResultId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_MapVectorResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_MapVectorResultId_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_Isovolume_MaximumIsoValue_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_MaximumIsoValue_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_Isovolume_MinimumIsoValue_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_MinimumIsoValue_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_Isovolume_Opacity_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_Opacity_set(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_Isovolume_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_Isovolume_Style_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_Style_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_TextureEnvironmentMapping_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_TextureEnvironmentMapping_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_TextureImage_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_TextureImage_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_Visible_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_Visible_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_VolumeColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_VolumeColor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_VolumeGeometryVisible_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_VolumeGeometryVisible_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_data(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_Isovolume_sampleScalarValue__SWIG_0(void) { return 0.0; }
double CSharp_SytavelUnstructGrid_module_Isovolume_sampleScalarValue__SWIG_1(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_sampleVector__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_sampleVector__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Isovolume_setSpecularIntensity(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_Isovolume_specularIntensity(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_FirstPlane_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_FirstPlane_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_MasterPlane_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_MasterPlane_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_MaximumNumberOfMirrorPasses_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_MirrorEnabled_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_MirrorEnabled_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_NumberOfMirrorPasses_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_NumberOfMirrorPasses_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_SecondPlane_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_SecondPlane_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_isReflective(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_MirrorSettings_setReflective(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_AnimationMode_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_AnimationMode_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_FrameCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_FrameCount_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_InterpolateScalars_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_InterpolateScalars_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_InterpolationMode_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_InterpolationMode_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_clear(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_ColorLegendNoResultsOverrideTickMarksText_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_ColorLegendNoResultsOverrideTickMarksText_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_HighlightColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_HighlightColor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_MeshColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_MeshColor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_MustBeBehindAllCuttingPlanesToClip_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_MustBeBehindAllCuttingPlanesToClip_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_OptimizePartRendering_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_OptimizePartRendering_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ModelSettings_OutlineMeshCreaseAngleDegrees_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_OutlineMeshCreaseAngleDegrees_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_RemoveInternalSurfaces_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_RemoveInternalSurfaces_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ModelSettings_SmoothSurfaceNormalsCreaseAngleDegrees_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_SmoothSurfaceNormalsCreaseAngleDegrees_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_UseShaderComputedFlatNormals_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_UseShaderComputedFlatNormals_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_UseShaderPrograms_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_UseShaderPrograms_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_UseVertexBufferObjects_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_UseVertexBufferObjects_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_colorLegendDetailsFont(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_colorLegendTitleFont(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_isViewClippingIgnored(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ModelSettings_maximumOutlineMeshCreaseAngleDegrees(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_setColorLegendDetailsFont(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_setColorLegendTitleFont(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_setIgnoreViewClipping(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_setMaximumOutlineMeshCreaseAngleDegrees(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_setShowUndeformedModel(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_setUndeformedModelColor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_setUndeformedModelDrawStyle(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_setUndeformedModelUsePartColor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_setUseFirstOrderElementNodesOnly(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_setUseShaderBasedModeShapeAnimation(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_showUndeformedModel(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_undeformedModelColor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_undeformedModelDrawStyle(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_undeformedModelUsePartColor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_useFirstOrderElementNodesOnly(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSettings_useShaderBasedModeShapeAnimation(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_DisplacementResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_DisplacementResultId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_FringesResultId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_FringesResultId_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_ModeShapeAnimation_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_ShowComplementOfVisibleSets_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_ShowComplementOfVisibleSets_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_StateIds_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_TransformationResult_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_TransformationResult_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_VectorResultIds_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_VisibilityResult_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_VisibilityResult_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_VisibleSetIds_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_allFringesResultIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_clear(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_contourLinesResultId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_effectiveFringesResultId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_modelColorSource(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_overridePartFringesResultId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_removeAllOverridePartFringesResultIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_removeInvalidSpecifications(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_setContourLinesResultId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_setDefaultResults(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_setModelColorSource(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_setOverridePartFringesResultId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_setStateId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_setStateIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_setVectorResultId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_setVectorResultIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_setVisibleSetId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ModelSpec_setVisibleSetIds(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_OverlayColorLegend_ResultId_get(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_OverlayColorLegend_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_OverlayColorLegend_castFromBaseClass(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_OverlayColorLegend_setSize(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_applyToOverlayImage(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_buildProperties(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_isValidPropertySet(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_propertySetClassType(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_propertyValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_setPropertyValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartInfoArr_size(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsIterator_hasNext(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsIterator_next(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_AutoScaling_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_AutoScaling_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_EnvironmentMapping_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_EnvironmentMapping_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_FilterNearest_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_FilterNearest_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_Image_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_Image_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_Modulate_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_Modulate_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_PartSettingsTexture_RepeatFactor_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_PartSettingsTexture_RepeatFactor_set(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_PartSettingsTexture_SWIGUpcast(void* self) { return self; }
void* CSharp_SytavelUnstructGrid_module_PartSettings_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_ParticleTraceData_positions(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ParticleTraceData_scalarValues(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ParticleTraceData_setPositions(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ParticleTraceData_setScalarValues(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ParticleTraceData_setTimeStamps(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ParticleTraceData_timeStamps(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_ParticleTraceGroup_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_Progress_aborted(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Progress_director_connect(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_Progress_update(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierPlot2d_PlotCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierPlot2d_createOverlayPlot(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_AnimatedCuttingPlaneDistancePerFrame_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_AnimatedCuttingPlaneFrameCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_AnimatedCuttingPlaneIndex_get(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_DefaultFramesPerSecond_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_FirstFrameDelay_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_HasStartAnimation_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_LastFrameDelay_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_NumberOfParticleTraceAnimationSteps_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_ViewTitle_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_applyToModel(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_applyToView(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ResultInfoArr_size(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ResultsQueryItem_index(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ResultsQueryItem_partIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ResultsQuery_scalars(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ResultsQuery_tensors(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ResultsQuery_vectors(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_AutoScalarRangeMode_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_AutoScalarRangeMode_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_ColorMapper_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_ColorMarkerCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_ContourLines_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_CustomLegendTitle_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_CustomLegendTitle_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_FilterUndefinedElements_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_FilterUndefinedElements_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_ForceTickMarkLinesToCoverLegend_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_ForceTickMarkLinesToCoverLegend_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_ForceUniformTickMarkSpacing_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_ForceUniformTickMarkSpacing_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ScalarSettings_FringesElementFilteringVisibleRangeMaximum_get(void) { return 0.0; }
double CSharp_SytavelUnstructGrid_module_ScalarSettings_FringesElementFilteringVisibleRangeMinimum_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_IsFringesElementFilteringEnabled_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendBarWidth_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendBarWidth_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendLineColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendLineColor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendLineWidth_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendLineWidth_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendTextColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendTextColor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendVisibility_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendVisibility_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LogarithmicMapping_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_LogarithmicMapping_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_NodeAveragedValues_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_NodeAveragedValues_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericFormat_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericFormat_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericPrecision_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericPrecision_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericScalingConstant_get(void) { return 0.0; }
double CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericScalingFirstDegreeFactor_get(void) { return 0.0; }
double CSharp_SytavelUnstructGrid_module_ScalarSettings_RangeMaximum_get(void) { return 0.0; }
double CSharp_SytavelUnstructGrid_module_ScalarSettings_RangeMinimum_get(void) { return 0.0; }
void* CSharp_SytavelUnstructGrid_module_ScalarSettings_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_aboveBelowRangeColorMarkerVisibilityMode(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_addColorMarker(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_clearColorMarkers(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_colorMarkerColor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_colorMarkerDescription(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_colorMarkerPosition(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_disableFringesElementFiltering(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_disableSingleColorZeroRangeMode(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_drawLegendWithMinimumValueOnTop(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_isSingleColorZeroRangeModeEnabled__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_isSingleColorZeroRangeModeEnabled__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_setAboveBelowRangeColorMarkerVisibilityMode(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_setDrawLegendWithMinimumValueOnTop(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_setFringesElementFilteringVisibleRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_setNumericScaling(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_setRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_setSingleColorZeroRangeMode(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_setSkipOverlappingTickMarkLabels(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ScalarSettings_skipOverlappingTickMarkLabels(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SectionInfo_Id_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SectionInfo_Name_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_Description_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_FileName_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_SolutionType_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_Title_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_Type_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_setDescription(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_setFilename(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_setSolutionType(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_setSourceFilename(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_setTitle(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_setType(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_SimulationInfo_sourceFilename(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_StateGroupInfoArr_size(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_StateInfoArr_size(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridComponent_initialize(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridComponent_isInitialized(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridComponent_version(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridComponent_versionString(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_CurrentFrameIndex_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_CurrentFrameIndex_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_CurrentStateId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_CuttingPlaneCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_FrameCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_IsosurfaceCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_IsovolumeCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_MirrorSettings_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_ModelSettings_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_ModelSpec_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_ParticleTraceGroupCount_get(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_UnstructGridModel_ParticleTraceTime_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_ParticleTraceTime_set(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_UnstructGridModel_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_addCuttingPlane(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_addIsosurface(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_addIsovolume(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_addParticleTraceGroup(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_castFromBaseClass(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_clearVisualization(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_cuttingPlane(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_dataSource(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_displacementRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_displacementSettings(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_elementSetColor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_existingDisplacementSettings(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_existingPartSettings(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_existingScalarSettings(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_existingVectorSettings(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_frameBoundingBox(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_internal_debug(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_isosurface(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_isovolume(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_modelInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_partBoundingBox(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_partSettings(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_particleTraceGroup(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_particleTraceTimeRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_polygonIntersect(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_rayIntersectAllHits__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_rayIntersectAllHits__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_rayIntersect__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_rayIntersect__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_regionIntersect(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeAllCuttingPlanes(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeAllIsosurfaces(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeAllIsovolumes(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeAllParticleTraceGroups(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeCuttingPlane(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeIsosurface(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeIsovolume(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeParticleTraceGroup(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_scalarRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_scalarSettings(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_setDataSource(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_setElementSetColor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_startUpdateVisualizationPerFrame__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_startUpdateVisualizationPerFrame__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualizationForFrame__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualizationForFrame__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualization__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualization__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualization__SWIG_2(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualization__SWIG_3(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_vectorRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_UnstructGridModel_vectorSettings(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_CaseCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_IsLegacyFile_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_IsPasswordValid_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_UserTextFileCount_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_VendorId_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_caseDescriptionHtml(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_caseId(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_caseIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_caseName(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_caseSnapshot(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_fileInfo(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_hasValidExpressSignature(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_initialize__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_initialize__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_isEncrypted(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_isVTFxFile(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_readTextFile(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_setPassword(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_userTextFileContent(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_userTextFileName(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_VTFxMemoryFile_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelUnstructGrid_module_VTFxMemoryFile_save(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VTFxMemoryFile_setFromRawData(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowHeadRelativeLength_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowHeadRelativeLength_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowHeadRelativeRadius_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowHeadRelativeRadius_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowShaftRelativeRadius_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowShaftRelativeRadius_set(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_VectorSettings_ClampingRangeMaximum_get(void) { return 0.0; }
double CSharp_SytavelUnstructGrid_module_VectorSettings_ClampingRangeMinimum_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_IsClampingEnabled_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_IsLengthFilteringEnabled_get(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_VectorSettings_LengthFilteringMaximum_get(void) { return 0.0; }
double CSharp_SytavelUnstructGrid_module_VectorSettings_LengthFilteringMinimum_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_ResultInLocalCoordinates_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_ResultInLocalCoordinates_set(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_VectorSettings_SWIGUpcast(void* self) { return self; }
double CSharp_SytavelUnstructGrid_module_VectorSettings_ScaleFactor_get(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_SingleVectorColor_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_SingleVectorColor_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_VectorColorMode_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_VectorColorMode_set(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_VectorScaleMode_get(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_disableClamping(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_disableLengthFiltering(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_drawMode(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_drawSkipBy(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_setClampingRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_setDrawMode(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_setDrawSkipBy(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_setLengthFilteringRange(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_setScaleFactor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_setShowInteriorVectors(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_setSimpleVectorLineWidth(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_showInteriorVectors(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VectorSettings_simpleVectorLineWidth(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VendorId_get(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_animatedCuttingPlaneDistancePerFrame(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_animatedCuttingPlaneIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_animatedCuttingPlaneNumberOfFrames(void) { return 0; }
double CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_defaultFramesPerSecond(void) { return 0.0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_firstFrameDelay(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_haloColor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_hasStartAnimation(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_isValidPropertySet(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_lastFrameDelay(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_numberOfParticleTraceAnimationSteps(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_propertySetClassType(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_propertyValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setAnimatedCuttingPlaneDistancePerFrame(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setAnimatedCuttingPlaneIndex(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setAnimatedCuttingPlaneNumberOfFrames(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setDefaultFramesPerSecond(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setFirstFrameDelay(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setHaloColor(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setLastFrameDelay(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setNumberOfParticleTraceAnimationSteps(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setPropertyValue(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setStartAnimation(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setViewTitle(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_viewTitle(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_fringesLegendTextureImage(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_hasLines(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_hasPoints(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_hasTriangles(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_outlineEdges(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleElementSurfaces(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleElements(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleIndexedLines(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleIndexedTriangles(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleNodes(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleNodesTextureCoordinates(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visiblePoints(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleTriangles(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_castFromBaseClass(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_close(void) { return 0; }
void CSharp_SytavelUnstructGrid_module_delete_BackgroundPropertyHandler(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ColorMapper(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ContourLines(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_CustomResultFunction(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_CustomResultGenerator(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_CustomResultGenerator_InputDataResults(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_CustomResultGenerator_OutputDataResult(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_CuttingPlane(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_CuttingPlaneAnimation(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_CuttingPlaneData(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataElementSet(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataElementSetGenerator(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataElementSetItem(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataElements(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataGeometry(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataNodeSet(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataNodeSetGenerator(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataNodeSetItem(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataNodes(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataPart(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataPartDisplacement(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataPartScalar(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataPartSymmetricTensor(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataPartVector(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataPartVisibility(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataReader(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultDisplacement(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultDisplacementPtrArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultGroup(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultScalar(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultScalarPtrArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultSymmetricTensor(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultSymmetricTensorPtrArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultTransformation(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultVector(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultVectorPtrArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataResultVisibility(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataSource(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataSourceDirectory(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataSourceInterface(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataSourceMemory(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataSourceReader(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataSourceVTF(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataSourceVTFx(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataState(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DataStateSpec(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_DisplacementSettings(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_Element(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ElementCategoryArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ElementsQuery(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_Error(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_HitItem(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_HitItemCollection(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_Isosurface(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_IsosurfaceData(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_Isovolume(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_IsovolumeData(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_MirrorSettings(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ModeShapeAnimation(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ModelSettings(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ModelSpec(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_OverlayColorLegend(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_OverlayImagePropertyHandler(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_PartHitItemsArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_PartInfo(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_PartInfoArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_PartSettings(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_PartSettingsIterator(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_PartSettingsTexture(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ParticleTraceData(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ParticleTraceGroup(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_Progress(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_PropertyApplierPlot2d(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_PropertyApplierVTFx(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ResultInfo(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ResultInfoArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ResultsQuery(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ResultsQueryItem(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ResultsQueryItemArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ResultsQueryResultArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ScalarSettings(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_SectionInfo(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_SectionInfoArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_SetInfo(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_SetInfoArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_SimulationInfo(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_StateGroupInfo(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_StateGroupInfoArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_StateInfo(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_StateInfoArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_SymmetricTensor(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_SymmetricTensorArr(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_UnstructGridComponent(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_UnstructGridModel(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_VTFxFileBrowser(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_VTFxMemoryFile(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_VectorSettings(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_ViewerPropertyHandler(void* self) { free(self); }
void CSharp_SytavelUnstructGrid_module_delete_VisualizationPartQuery(void* self) { free(self); }
long CSharp_SytavelUnstructGrid_module_edgesPerElement(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_elementEdge(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_elementSurface(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_fileProperties(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_isVolumeElement(void) { return 0; }
void* CSharp_SytavelUnstructGrid_module_new_BackgroundPropertyHandler(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_CustomResultFunction(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_CustomResultGenerator_InputDataResults(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_CustomResultGenerator_OutputDataResult(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_CustomResultGenerator__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_CustomResultGenerator__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_CuttingPlane(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_CuttingPlaneAnimation(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_CuttingPlaneData(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataElementSetGenerator(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataElementSetItem__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataElementSetItem__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataElementSetItem__SWIG_2(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataElementSet__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataElementSet__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataElements(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataGeometry(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataNodeSet(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataNodeSetGenerator(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataNodeSetItem__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataNodeSetItem__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataNodeSetItem__SWIG_2(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataNodes(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataPart(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataPartDisplacement(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataPartScalar(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataPartSymmetricTensor(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataPartVector(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataPartVisibility(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataReader(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataResultDisplacement(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataResultScalar(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataResultSymmetricTensor(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataResultTransformation(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataSourceMemory(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataSourceReader(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataSourceVTF(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataSourceVTFx(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataStateSpec(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DataState__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_DisplacementSettings(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_Element(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_ElementsQuery__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_ElementsQuery__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_ElementsQuery__SWIG_2(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_Error(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_Isosurface(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_IsosurfaceData(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_Isovolume(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_IsovolumeData(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_OverlayImagePropertyHandler(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_PartSettingsIterator__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_PartSettingsIterator__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_ParticleTraceData__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_ParticleTraceData__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_Progress(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_PropertyApplierPlot2d(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_PropertyApplierVTFx(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_ResultsQuery(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_ResultsQueryItem__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_ResultsQueryItem__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_SectionInfo__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_SectionInfo__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_SectionInfo__SWIG_2(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_SimulationInfo__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_SimulationInfo__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_UnstructGridModel(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_VTFxFileBrowser(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_VTFxMemoryFile__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_VTFxMemoryFile__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_ViewerPropertyHandler(void) { return calloc(1, 256); }
void* CSharp_SytavelUnstructGrid_module_new_VisualizationPartQuery(void) { return calloc(1, 256); }
long CSharp_SytavelUnstructGrid_module_nodesPerElement(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_open__SWIG_0(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_open__SWIG_1(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_plotDataCount(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_read2dPlotData(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_snapshotImage(void) { return 0; }
long CSharp_SytavelUnstructGrid_module_surfacesPerElement(void) { return 0; }
long CSharp_SytavelVisualization_module_Background_BottomColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Background_TopColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Background_createSingleColor(void) { return 0; }
long CSharp_SytavelVisualization_module_Background_createTopAndBottomColor(void) { return 0; }
long CSharp_SytavelVisualization_module_Background_setSingleColor(void) { return 0; }
long CSharp_SytavelVisualization_module_Background_setTopAndBottomColor(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraAnimation_setDuration(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraAnimation_setTargetFieldOfViewYDegrees(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraAnimation_setTargetOrthoHeight(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraAnimation_updateCamera(void) { return 0; }
void* CSharp_SytavelVisualization_module_CameraInputHandlerWalk_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_director_connect(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_navigationTypeFromInputState(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_navigationTypeFromInputStateSwigExplicitCameraInputHandlerWalk(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_setMinimumTargetDistance(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelEventSwigExplicitCameraInputHandlerWalk__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelEventSwigExplicitCameraInputHandlerWalk__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelEvent__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelEvent__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelNavigationType(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelNavigationTypeSwigExplicitCameraInputHandlerWalk(void) { return 0; }
void* CSharp_SytavelVisualization_module_CameraInputHandlerZoom_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_director_connect(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_navigationTypeFromInputState(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_navigationTypeFromInputStateSwigExplicitCameraInputHandlerZoom(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_setRotationPoint(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_setRotationPointSwigExplicitCameraInputHandlerZoom(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelEventSwigExplicitCameraInputHandlerZoom__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelEventSwigExplicitCameraInputHandlerZoom__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelEvent__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelEvent__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelNavigationType(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelNavigationTypeSwigExplicitCameraInputHandlerZoom(void) { return 0; }
void* CSharp_SytavelVisualization_module_CameraInputHandler_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_CameraInputHandler_activeNavigation(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_camera(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_director_connect(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_endNavigation(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_mouseMoveEvent(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_mouseMoveEventSwigExplicitCameraInputHandler(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_mousePressEvent(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_mousePressEventSwigExplicitCameraInputHandler(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_mouseReleaseEvent(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_mouseReleaseEventSwigExplicitCameraInputHandler(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_navigationTypeFromInputState(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_navigationTypeFromInputStateSwigExplicitCameraInputHandler(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_reverseZoom(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_reverseZoomSwigExplicitCameraInputHandler(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_rotationPoint(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_setMinimumWalkTargetDistance(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_setRotationPoint(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_setRotationPointSwigExplicitCameraInputHandler(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_startNavigation(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_updateNavigation(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_wheelEventSwigExplicitCameraInputHandler__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_wheelEventSwigExplicitCameraInputHandler__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_wheelEvent__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_wheelEvent__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_wheelNavigationType(void) { return 0; }
long CSharp_SytavelVisualization_module_CameraInputHandler_wheelNavigationTypeSwigExplicitCameraInputHandler(void) { return 0; }
double CSharp_SytavelVisualization_module_Camera_FarPlane_get(void) { return 0.0; }
double CSharp_SytavelVisualization_module_Camera_FieldOfViewYDegrees_get(void) { return 0.0; }
double CSharp_SytavelVisualization_module_Camera_FrontPlaneFrustumHeight_get(void) { return 0.0; }
double CSharp_SytavelVisualization_module_Camera_NearPlane_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_Camera_Projection_get(void) { return 0; }
void* CSharp_SytavelVisualization_module_Camera_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_Camera_ViewMatrix_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_ViewMatrix_set(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_ViewportHeight_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_ViewportPositionX_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_ViewportPositionY_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_ViewportWidth_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_computeFitViewEyePosition__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_computeFitViewEyePosition__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_computeFitViewEyePosition__SWIG_2(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_disableAutoClip(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_enableAutoClipFixedNearDistance(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_enableAutoClipMinimumNearDistance(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_fitViewOrtho__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_fitViewOrtho__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_fitView__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_fitView__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_inputHandler(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_planeFromWindowCoordinates(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_project(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_rayFromWindowCoordinates(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_rubberbandZoom(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_setFromLookAt(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_setInputHandler(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_setProjectionAsOrtho(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_setProjectionAsPerspective(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_setViewport(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_toLookAt(void) { return 0; }
long CSharp_SytavelVisualization_module_Camera_unproject(void) { return 0; }
long CSharp_SytavelVisualization_module_Clipping_MustBeBehindAllPlanesToClip_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Clipping_MustBeBehindAllPlanesToClip_set(void) { return 0; }
long CSharp_SytavelVisualization_module_Clipping_PlaneCount_get(void) { return 0; }
void* CSharp_SytavelVisualization_module_Clipping_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_Clipping_addPlane(void) { return 0; }
long CSharp_SytavelVisualization_module_Clipping_plane(void) { return 0; }
long CSharp_SytavelVisualization_module_Clipping_removeAllPlanes(void) { return 0; }
long CSharp_SytavelVisualization_module_Clipping_removePlane(void) { return 0; }
long CSharp_SytavelVisualization_module_Clipping_setPlane(void) { return 0; }
long CSharp_SytavelVisualization_module_Clipping_setupRayDistancesFilters(void) { return 0; }
long CSharp_SytavelVisualization_module_ColorTableFactory_colorTableArray(void) { return 0; }
long CSharp_SytavelVisualization_module_ColorTableFactory_interpolateColorArray(void) { return 0; }
long CSharp_SytavelVisualization_module_Font_Name_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Font_PointSize_get(void) { return 0; }
void* CSharp_SytavelVisualization_module_Font_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_Font_createLargeFont(void) { return 0; }
long CSharp_SytavelVisualization_module_Font_createNormalFont(void) { return 0; }
long CSharp_SytavelVisualization_module_Font_createTrueTypeFont(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItemCollection_add(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItemCollection_count(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItemCollection_firstItems(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItemCollection_item(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItem_IntersectionPoint_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItem_IntersectionPoint_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItem_PartIndex_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItem_PartIndex_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItem_PartSubIndex_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItem_PartSubIndex_set(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupModelHitItem_distanceAlongRay(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupModelHitItem_setDistanceAlongRay(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_PartCount_get(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupModel_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupModel_addPart(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_isViewClippingIgnored(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_modelInfo(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_part(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_partIndex(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_rayIntersectAllHits(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_rayIntersect__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_rayIntersect__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_removeAllParts(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_removePart(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupModel_setIgnoreViewClipping(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_Color_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_Color_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_Count_get(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupPartArrows_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_add__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_add__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_create(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_endPosition(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_remove(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_removeAll(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartArrows_startPosition(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Color_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Color_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Direction_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Direction_set(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_LengthInPixels_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_LengthInPixels_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_NumberOfSubDivisions_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_NumberOfSubDivisions_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Position_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Position_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_Image_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_Image_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_PixelSizeLongestEdge_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_PixelSizeLongestEdge_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_Position_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_Position_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_CenterPosition_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_CenterPosition_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_Color_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_Color_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_NumberOfSubDivisions_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_NumberOfSubDivisions_set(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_RadiusInPixels_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_RadiusInPixels_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_castFromBaseClass(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_EyeLiftFactor_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_EyeLiftFactor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_FixedPixelSize_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_FixedPixelSize_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_GeometryPrimitiveType_get(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_PolygonOffsetFactor_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_PolygonOffsetFactor_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_SingleColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_SingleColor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_addInstance__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_addInstance__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_geometryIndices(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_geometryVertices(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_instanceCount(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_removeAllInstances(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_setGeometry(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_setInstanceColorArray(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_setInstanceTransformArray(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_AlwaysVisible_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_AlwaysVisible_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_Color_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_Color_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_Count_get(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartLines_EyeLiftFactor_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_EyeLiftFactor_set(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartLines_LineWidth_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_LineWidth_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupPartLines_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupPartLines_add__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_add__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_2(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_3(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_4(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_5(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_6(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_7(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_removeAll(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartLines_vertices(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_AlwaysVisible_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_AlwaysVisible_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_Color_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_Color_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_Count_get(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartPoints_EyeLiftFactor_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_EyeLiftFactor_set(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartPoints_PointSize_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_PointSize_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupPartPoints_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_add__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_add__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_2(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_3(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_4(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_5(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_6(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_7(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_removeAll(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartPoints_vertices(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_Count_get(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartText3d_EyeLiftFactor_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_EyeLiftFactor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_MaximumNumberOfLabelsToDraw_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_MaximumNumberOfLabelsToDraw_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupPartText3d_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_TextColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_TextColor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_add__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_add__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_create(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_font(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_remove(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_removeAll(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_setFont(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartText3d_textItem(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_Color_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_Color_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_Count_get(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartTriangles_EyeLiftFactor_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_EyeLiftFactor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_Lighting_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_Lighting_set(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartTriangles_Opacity_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_Opacity_set(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupPartTriangles_PolygonOffsetFactor_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_PolygonOffsetFactor_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupPartTriangles_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_add__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_add__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_create__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_create__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_create__SWIG_2(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_create__SWIG_3(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_removeAll(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPartTriangles_vertices(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPart_BoundingBox_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPart_Priority_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPart_Priority_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_MarkupPart_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_MarkupPart_Transformation_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPart_Transformation_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPart_Type_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPart_setVisible(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupPart_visible(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupText3dItem_DirectionVector_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupText3dItem_DirectionVector_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupText3dItem_Position_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupText3dItem_Position_set(void) { return 0; }
double CSharp_SytavelVisualization_module_MarkupText3dItem_TextHeight_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_MarkupText3dItem_TextHeight_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupText3dItem_Text_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupText3dItem_Text_set(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupText3dItem_UpVector_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MarkupText3dItem_UpVector_set(void) { return 0; }
long CSharp_SytavelVisualization_module_Model_BoundingBox_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Model_Name_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Model_Name_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_Model_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_Model_Use2dPixelProjection_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Model_Use2dPixelProjection_set(void) { return 0; }
long CSharp_SytavelVisualization_module_Model_modelInfo(void) { return 0; }
long CSharp_SytavelVisualization_module_MouseEvent_Buttons_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MouseEvent_Modifiers_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MouseEvent_X_get(void) { return 0; }
long CSharp_SytavelVisualization_module_MouseEvent_Y_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OpenGLContextGroup_ContextCount_get(void) { return 0; }
void* CSharp_SytavelVisualization_module_OpenGLContextGroup_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_OpenGLContextGroup_info(void) { return 0; }
long CSharp_SytavelVisualization_module_OpenGLInfo_backendDetails(void) { return 0; }
long CSharp_SytavelVisualization_module_OpenGLInfo_renderer(void) { return 0; }
long CSharp_SytavelVisualization_module_OpenGLInfo_vendor(void) { return 0; }
long CSharp_SytavelVisualization_module_OpenGLInfo_version(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayAxisCross_AlwaysShowLabels_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayAxisCross_AlwaysShowLabels_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_OverlayAxisCross_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_OverlayAxisCross_TextColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayAxisCross_TextColor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayAxisCross_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayAxisCross_setAxisLabels(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayAxisCross_setSize(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayAxisCross_xAxisLabel(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayAxisCross_yAxisLabel(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayAxisCross_zAxisLabel(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_CategoryCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_LabelsOnLeftSide_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_LabelsOnLeftSide_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_OverlayCategoryLegend_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_TextColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_TextColor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_Title_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_Title_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_addCategory(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_categoryColor(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_categoryText(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_removeAllCategories(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_setSize(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayCategoryLegend_setWidthToFitText(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_ForceUniformTickMarkSpacing_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_ForceUniformTickMarkSpacing_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_LegendBarWidth_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_LegendBarWidth_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_NumericFormat_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_NumericFormat_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_NumericPrecision_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_NumericPrecision_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_ShowTickMarkLabels_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_ShowTickMarkLabels_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_TextColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_TextColor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_TickMarksThroughLegendBar_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_TickMarksThroughLegendBar_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_Title_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_Title_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_clearCustomLabels(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setCustomLabels(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setSize(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setTickMarkFont(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setTickValues(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setTitleFont(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setWidthToFitText(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setupFromScalarMapper(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setupNiceNumbersTickMarks(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setupNiceNumbersTickMarksLogarithmic(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_tickMarkFont(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_titleFont(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayImage_BlendingMode_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayImage_BlendingMode_set(void) { return 0; }
double CSharp_SytavelVisualization_module_OverlayImage_GlobalAlpha_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_OverlayImage_GlobalAlpha_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayImage_Image_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayImage_Image_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_OverlayImage_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_OverlayImage_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayImage_setSize(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayItem_AbsolutePositionX_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayItem_AbsolutePositionY_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayItem_Height_get(void) { return 0; }
void* CSharp_SytavelVisualization_module_OverlayItem_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_OverlayItem_Visible_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayItem_Visible_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayItem_Width_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayItem_setAbsolutePosition(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayItem_setSize(void) { return 0; }
void* CSharp_SytavelVisualization_module_OverlayNavigationCube_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_TextColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_TextColor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_processSelection(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_setAxisArrowColors(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_setAxisLabels(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_setFaceTexture(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_setFont(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_setHome(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_setSize(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayNavigationCube_updateHighlight(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_BackgroundColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_BackgroundColor_set(void) { return 0; }
double CSharp_SytavelVisualization_module_OverlayTextBox_BackgroundOpacity_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_BackgroundOpacity_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_BorderColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_BorderColor_set(void) { return 0; }
double CSharp_SytavelVisualization_module_OverlayTextBox_BorderWidth_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_BorderWidth_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_DrawBackground_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_DrawBackground_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_DrawBorder_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_DrawBorder_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_OverlayTextBox_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_OverlayTextBox_TextColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_TextColor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_TextContentAlignment_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_TextContentAlignment_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_Text_get(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_Text_set(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_setFont(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_setSize(void) { return 0; }
long CSharp_SytavelVisualization_module_OverlayTextBox_setSizeToFitText(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_AutomaticLayoutOfModelItems_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_AutomaticLayoutOfModelItems_set(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_DisableModelItems_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_DisableModelItems_set(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_ItemCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_ModelItemsLayoutCorner_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_ModelItemsLayoutDirection_get(void) { return 0; }
void* CSharp_SytavelVisualization_module_Overlay_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_Overlay_ShowDebugInfo_get(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_ShowDebugInfo_set(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_addItem(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_clearOverlayItemOverrideSize(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_item(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_itemCorner(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_itemDirection(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_itemFromWindowCoordinates(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_itemIndex(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_itemPosition(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_maximumHeightAutomaticLayout(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_removeAllItems(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_removeItem(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_setMaximumHeightAutomaticLayout(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_setModelItemsLayout(void) { return 0; }
long CSharp_SytavelVisualization_module_Overlay_setOverlayItemOverrideSize(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_applyRenderStateCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_applyRenderStateCount_set(void) { return 0; }
double CSharp_SytavelVisualization_module_PerformanceInfo_averageTotalDrawTime_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_averageTotalDrawTime_set(void) { return 0; }
double CSharp_SytavelVisualization_module_PerformanceInfo_buildRenderQueueTime_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_buildRenderQueueTime_set(void) { return 0; }
double CSharp_SytavelVisualization_module_PerformanceInfo_computeVisiblePartsTime_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_computeVisiblePartsTime_set(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_openGLPrimitiveCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_openGLPrimitiveCount_set(void) { return 0; }
double CSharp_SytavelVisualization_module_PerformanceInfo_renderEngineTime_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_renderEngineTime_set(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_renderedPartsCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_renderedPartsCount_set(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_renderingCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_renderingCount_set(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_shaderProgramChangesCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_shaderProgramChangesCount_set(void) { return 0; }
double CSharp_SytavelVisualization_module_PerformanceInfo_sortRenderQueueTime_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_sortRenderQueueTime_set(void) { return 0; }
double CSharp_SytavelVisualization_module_PerformanceInfo_totalDrawTime_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_totalDrawTime_set(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_triangleCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_triangleCount_set(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_vboCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_vboCount_set(void) { return 0; }
double CSharp_SytavelVisualization_module_PerformanceInfo_vboMemoryUsageMB_get(void) { return 0.0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_vboMemoryUsageMB_set(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_vertexCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_vertexCount_set(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_visiblePartsCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_PerformanceInfo_visiblePartsCount_set(void) { return 0; }
void* CSharp_SytavelVisualization_module_PlaneLocator_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_PlaneLocator_arrowColor(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_borderVisible(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_centerPointColor(void) { return 0; }
double CSharp_SytavelVisualization_module_PlaneLocator_maximumExtent(void) { return 0.0; }
long CSharp_SytavelVisualization_module_PlaneLocator_normal(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_planeColor(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_planeNavigationOnMouseMoveEvent(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_planeNavigationOnMousePressEvent(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_planeNavigationOnMouseReleaseEvent(void) { return 0; }
double CSharp_SytavelVisualization_module_PlaneLocator_planeOpacity(void) { return 0.0; }
long CSharp_SytavelVisualization_module_PlaneLocator_point(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_setArrowColor(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_setBorderVisible(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_setCenterPointColor(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_setMaximumExtent(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_setPlaneColor(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_setPlaneOpacity(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_setPoint(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_setSurfaceVisible(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_setup(void) { return 0; }
long CSharp_SytavelVisualization_module_PlaneLocator_surfaceVisible(void) { return 0; }
void* CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_Version_get(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_aboveRangeColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_belowRangeColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_clearAboveRangeColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_clearBelowRangeColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_director_connect(void) { return 0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_domainValue(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_normalizedValue(void) { return 0.0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_setAboveRangeColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_setBelowRangeColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_setUndefinedColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_tickValuesHint(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_tickValuesHintSwigExplicitScalarMapperContinuousDomain(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_undefinedColor(void) { return 0; }
void* CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_director_connect(void) { return 0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_domainValue(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_domainValueSwigExplicitScalarMapperContinuousPiecewise(void) { return 0.0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_mapToColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_mapToColorSwigExplicitScalarMapperContinuousPiecewise(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_mapToTextureCoordinate(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_mapToTextureCoordinateSwigExplicitScalarMapperContinuousPiecewise(void) { return 0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_normalizedValue(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_normalizedValueSwigExplicitScalarMapperContinuousPiecewise(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_rangeMaximum(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_rangeMinimum(void) { return 0.0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_setup(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_updateTexture(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_updateTextureSwigExplicitScalarMapperContinuousPiecewise(void) { return 0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuous_RangeMaximum_get(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuous_RangeMinimum_get(void) { return 0.0; }
void* CSharp_SytavelVisualization_module_ScalarMapperContinuous_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_director_connect(void) { return 0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuous_domainValue(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuous_domainValueSwigExplicitScalarMapperContinuous(void) { return 0.0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_mapToColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_mapToColorSwigExplicitScalarMapperContinuous(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_mapToTextureCoordinate(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_mapToTextureCoordinateSwigExplicitScalarMapperContinuous(void) { return 0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuous_normalizedValue(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperContinuous_normalizedValueSwigExplicitScalarMapperContinuous(void) { return 0.0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_setColorsAtValues(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_setColors__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_setColors__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_setRange(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_updateTexture(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperContinuous_updateTextureSwigExplicitScalarMapperContinuous(void) { return 0; }
void* CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_director_connect(void) { return 0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_domainValue(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_domainValueSwigExplicitScalarMapperFilledContoursUniform(void) { return 0.0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_mapToColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_mapToColorSwigExplicitScalarMapperFilledContoursUniform(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_mapToTextureCoordinate(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_mapToTextureCoordinateSwigExplicitScalarMapperFilledContoursUniform(void) { return 0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_normalizedValue(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_normalizedValueSwigExplicitScalarMapperFilledContoursUniform(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_rangeMaximum(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_rangeMinimum(void) { return 0.0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_setColors__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_setColors__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_setRange(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_tickValuesHint(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_tickValuesHintSwigExplicitScalarMapperFilledContoursUniform(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_updateTexture(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_updateTextureSwigExplicitScalarMapperFilledContoursUniform(void) { return 0; }
void* CSharp_SytavelVisualization_module_ScalarMapperFilledContours_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_director_connect(void) { return 0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContours_domainValue(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContours_domainValueSwigExplicitScalarMapperFilledContours(void) { return 0.0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_mapToColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_mapToColorSwigExplicitScalarMapperFilledContours(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_mapToTextureCoordinate(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_mapToTextureCoordinateSwigExplicitScalarMapperFilledContours(void) { return 0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContours_normalizedValue(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContours_normalizedValueSwigExplicitScalarMapperFilledContours(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContours_rangeMaximum(void) { return 0.0; }
double CSharp_SytavelVisualization_module_ScalarMapperFilledContours_rangeMinimum(void) { return 0.0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_setColorsAtValues(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_tickValuesHint(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_tickValuesHintSwigExplicitScalarMapperFilledContours(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_updateTexture(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapperFilledContours_updateTextureSwigExplicitScalarMapperFilledContours(void) { return 0; }
void* CSharp_SytavelVisualization_module_ScalarMapper_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_ScalarMapper_director_connect(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapper_mapToColor(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapper_mapToTextureCoordinate(void) { return 0; }
long CSharp_SytavelVisualization_module_ScalarMapper_updateTexture(void) { return 0; }
long CSharp_SytavelVisualization_module_TransparencyMode_DepthPeelingNumberOfPasses_get(void) { return 0; }
long CSharp_SytavelVisualization_module_TransparencyMode_createAuto(void) { return 0; }
long CSharp_SytavelVisualization_module_TransparencyMode_createDepthPeeling(void) { return 0; }
long CSharp_SytavelVisualization_module_TransparencyMode_createDepthPeelingFront(void) { return 0; }
long CSharp_SytavelVisualization_module_TransparencyMode_createSimple(void) { return 0; }
long CSharp_SytavelVisualization_module_TransparencyMode_createWeightedAverage(void) { return 0; }
long CSharp_SytavelVisualization_module_TransparencyMode_mode(void) { return 0; }
long CSharp_SytavelVisualization_module_TrueTypeFont_IsLoaded_get(void) { return 0; }
void* CSharp_SytavelVisualization_module_TrueTypeFont_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_TrueTypeFont_castFromBaseClass(void) { return 0; }
long CSharp_SytavelVisualization_module_TrueTypeFont_create(void) { return 0; }
long CSharp_SytavelVisualization_module_TrueTypeFont_setPointSize(void) { return 0; }
long CSharp_SytavelVisualization_module_View_BoundingBox_get(void) { return 0; }
long CSharp_SytavelVisualization_module_View_Camera_get(void) { return 0; }
long CSharp_SytavelVisualization_module_View_Clipping_get(void) { return 0; }
long CSharp_SytavelVisualization_module_View_HaloColor_get(void) { return 0; }
long CSharp_SytavelVisualization_module_View_HaloColor_set(void) { return 0; }
long CSharp_SytavelVisualization_module_View_IsDropShadowEnabled_get(void) { return 0; }
long CSharp_SytavelVisualization_module_View_ModelCount_get(void) { return 0; }
long CSharp_SytavelVisualization_module_View_Overlay_get(void) { return 0; }
void* CSharp_SytavelVisualization_module_View_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_View_TransparencyMode_get(void) { return 0; }
long CSharp_SytavelVisualization_module_View_addModel(void) { return 0; }
long CSharp_SytavelVisualization_module_View_addSecondPassModel(void) { return 0; }
long CSharp_SytavelVisualization_module_View_attachToViewer(void) { return 0; }
long CSharp_SytavelVisualization_module_View_attachedViewer(void) { return 0; }
long CSharp_SytavelVisualization_module_View_background(void) { return 0; }
long CSharp_SytavelVisualization_module_View_detachFromViewer(void) { return 0; }
long CSharp_SytavelVisualization_module_View_enableDropShadow(void) { return 0; }
long CSharp_SytavelVisualization_module_View_framebufferData(void) { return 0; }
long CSharp_SytavelVisualization_module_View_lastRenderingPerformanceInfo(void) { return 0; }
long CSharp_SytavelVisualization_module_View_model(void) { return 0; }
long CSharp_SytavelVisualization_module_View_modelIndex(void) { return 0; }
long CSharp_SytavelVisualization_module_View_regionClosestVertex(void) { return 0; }
long CSharp_SytavelVisualization_module_View_removeAllModels(void) { return 0; }
long CSharp_SytavelVisualization_module_View_removeModel(void) { return 0; }
long CSharp_SytavelVisualization_module_View_renderToImage__SWIG_0(void) { return 0; }
long CSharp_SytavelVisualization_module_View_renderToImage__SWIG_1(void) { return 0; }
long CSharp_SytavelVisualization_module_View_renderViewInAttachedViewer(void) { return 0; }
long CSharp_SytavelVisualization_module_View_requestImmediateRedraw(void) { return 0; }
long CSharp_SytavelVisualization_module_View_requestRedraw(void) { return 0; }
long CSharp_SytavelVisualization_module_View_setBackground(void) { return 0; }
long CSharp_SytavelVisualization_module_View_setModelOpenGLCapabilitiesFromView(void) { return 0; }
long CSharp_SytavelVisualization_module_View_setTransparencyMode(void) { return 0; }
void* CSharp_SytavelVisualization_module_ViewerUIFramework_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelVisualization_module_ViewerUIFramework_director_connect(void) { return 0; }
long CSharp_SytavelVisualization_module_ViewerUIFramework_doGetDefaultFramebufferObject(void) { return 0; }
long CSharp_SytavelVisualization_module_ViewerUIFramework_doIsCurrent(void) { return 0; }
long CSharp_SytavelVisualization_module_ViewerUIFramework_doMakeCurrent(void) { return 0; }
long CSharp_SytavelVisualization_module_ViewerUIFramework_doRequestImmediateRedraw(void) { return 0; }
long CSharp_SytavelVisualization_module_ViewerUIFramework_doRequestRedraw(void) { return 0; }
long CSharp_SytavelVisualization_module_ViewerUIFramework_initializeComponentInternalOpenGL(void) { return 0; }
long CSharp_SytavelVisualization_module_ViewerUIFramework_openGLInfo(void) { return 0; }
long CSharp_SytavelVisualization_module_ViewerUIFramework_shutdownComponentInternalOpenGL(void) { return 0; }
long CSharp_SytavelVisualization_module_VisualizationComponent_createOpenGLContextGroup(void) { return 0; }
long CSharp_SytavelVisualization_module_VisualizationComponent_initialize(void) { return 0; }
long CSharp_SytavelVisualization_module_VisualizationComponent_isInitialized(void) { return 0; }
long CSharp_SytavelVisualization_module_VisualizationComponent_isNoLicense(void) { return 0; }
long CSharp_SytavelVisualization_module_VisualizationComponent_version(void) { return 0; }
long CSharp_SytavelVisualization_module_VisualizationComponent_versionString(void) { return 0; }
void CSharp_SytavelVisualization_module_delete_Background(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_Camera(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_CameraAnimation(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_CameraInputHandler(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_CameraInputHandlerWalk(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_CameraInputHandlerZoom(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_Clipping(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_ColorTableFactory(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_Font(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupModel(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupModelHitItem(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupModelHitItemCollection(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupPart(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupPartArrows(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupPartFixedSizeArrow(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupPartFixedSizeGlyph(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupPartFixedSizeSphere(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupPartInstancedGeometry(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupPartLines(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupPartPoints(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupPartText3d(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupPartTriangles(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MarkupText3dItem(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_Model(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_MouseEvent(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_OpenGLContextGroup(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_OpenGLInfo(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_Overlay(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_OverlayAxisCross(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_OverlayCategoryLegend(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_OverlayColorLegendContinuousDomain(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_OverlayImage(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_OverlayItem(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_OverlayNavigationCube(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_OverlayTextBox(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_PerformanceInfo(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_PlaneLocator(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_ScalarMapper(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_ScalarMapperContinuous(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_ScalarMapperContinuousDomain(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_ScalarMapperContinuousPiecewise(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_ScalarMapperFilledContours(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_ScalarMapperFilledContoursUniform(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_TransparencyMode(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_TrueTypeFont(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_View(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_Viewer(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_ViewerUIFramework(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_VisualizationComponent(void* self) { free(self); }
void CSharp_SytavelVisualization_module_delete_WheelEvent(void* self) { free(self); }
void* CSharp_SytavelVisualization_module_new_Background__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_Background__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_CameraAnimation(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_CameraInputHandler(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_CameraInputHandlerWalk(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_CameraInputHandlerZoom__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_CameraInputHandlerZoom__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_ColorTableFactory(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupModel(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupModelHitItem(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupModelHitItemCollection__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupModelHitItemCollection__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartArrows__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartArrows__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeArrow__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeArrow__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeGlyph__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeGlyph__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeSphere__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeSphere__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartInstancedGeometry__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartInstancedGeometry__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartLines__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartLines__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartPoints__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartPoints__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartText3d(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartTriangles__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupPartTriangles__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MarkupText3dItem(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_MouseEvent(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OpenGLInfo__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OpenGLInfo__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OpenGLInfo__SWIG_2(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OverlayAxisCross(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OverlayCategoryLegend__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OverlayCategoryLegend__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OverlayColorLegendContinuousDomain(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OverlayImage__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OverlayImage__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OverlayNavigationCube(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_OverlayTextBox(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_PerformanceInfo(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_PlaneLocator(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_ScalarMapper(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_ScalarMapperContinuous(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_ScalarMapperContinuousPiecewise(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_ScalarMapperFilledContours(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_ScalarMapperFilledContoursUniform(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_TransparencyMode__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_TransparencyMode__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_TrueTypeFont(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_View(void) { return calloc(1, 256); }
void* CSharp_SytavelVisualization_module_new_ViewerUIFramework(void) { return calloc(1, 256); }
long CSharp_SytavelWin_module_OpenGLContextSpecWin_colorBitsCount(void) { return 0; }
long CSharp_SytavelWin_module_OpenGLContextSpecWin_multiSampling(void) { return 0; }
long CSharp_SytavelWin_module_OpenGLContextSpecWin_needsWGLExtensions(void) { return 0; }
long CSharp_SytavelWin_module_OpenGLContextSpecWin_samplesCount(void) { return 0; }
long CSharp_SytavelWin_module_OpenGLContextSpecWin_setColorBitsCount(void) { return 0; }
long CSharp_SytavelWin_module_OpenGLContextSpecWin_setDefault(void) { return 0; }
long CSharp_SytavelWin_module_OpenGLContextSpecWin_setMultiSampling__SWIG_0(void) { return 0; }
long CSharp_SytavelWin_module_OpenGLContextSpecWin_setMultiSampling__SWIG_1(void) { return 0; }
void* CSharp_SytavelWin_module_ViewerWin32_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelWin_module_ViewerWin32_castFromBaseClass(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWin32_createOpenGLContext__SWIG_0(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWin32_createOpenGLContext__SWIG_1(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWin32_createSharedOpenGLContext(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWin32_createSoftwareOpenGLContext(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWin32_deleteOpenGLContext(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWin32_supportsHardwareOpenGL(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWin32_swapBuffers(void) { return 0; }
void* CSharp_SytavelWin_module_ViewerWindowed_SWIGUpcast(void* self) { return self; }
long CSharp_SytavelWin_module_ViewerWindowed_castFromBaseClass(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWindowed_create(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWindowed_destroy(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWindowed_setPosition(void) { return 0; }
long CSharp_SytavelWin_module_ViewerWindowed_setView(void) { return 0; }
long CSharp_SytavelWin_module_WinComponent_initialize(void) { return 0; }
long CSharp_SytavelWin_module_WinComponent_isInitialized(void) { return 0; }
long CSharp_SytavelWin_module_WinComponent_version(void) { return 0; }
long CSharp_SytavelWin_module_WinComponent_versionString(void) { return 0; }
void CSharp_SytavelWin_module_delete_OpenGLContextSpecWin(void* self) { free(self); }
void CSharp_SytavelWin_module_delete_ViewerWin32(void* self) { free(self); }
void CSharp_SytavelWin_module_delete_ViewerWindowed(void* self) { free(self); }
void CSharp_SytavelWin_module_delete_WinComponent(void* self) { free(self); }
void* CSharp_SytavelWin_module_new_OpenGLContextSpecWin(void) { return calloc(1, 256); }
void* CSharp_SytavelWin_module_new_ViewerWin32(void) { return calloc(1, 256); }
void* CSharp_SytavelWin_module_new_ViewerWindowed(void) { return calloc(1, 256); }
long CSharp_TorveFen_module_DataGenerator_createBox(void) { return 0; }
long CSharp_TorveFen_module_DataGenerator_createCylinder(void) { return 0; }
long CSharp_TorveFen_module_DataGenerator_createLineSegments(void) { return 0; }
long CSharp_TorveFen_module_DataGenerator_createSphere(void) { return 0; }
long CSharp_TorveFen_module_DataGenerator_createTriangles__SWIG_0(void) { return 0; }
long CSharp_TorveFen_module_DataGenerator_createTriangles__SWIG_1(void) { return 0; }
long CSharp_TorveFen_module_DataGenerator_createTriangles__SWIG_2(void) { return 0; }
long CSharp_TorveFen_module_DataGenerator_createTriangles__SWIG_3(void) { return 0; }
void* CSharp_TorveFen_module_DataIndexedPolylines_SWIGUpcast(void* self) { return self; }
void* CSharp_TorveFen_module_DataIndexedTriangles_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_DataPoints_PointCount_get(void) { return 0; }
void* CSharp_TorveFen_module_DataPoints_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_DataPoints_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_DataPoints_removeAll(void) { return 0; }
long CSharp_TorveFen_module_DataPoints_setVertices(void) { return 0; }
long CSharp_TorveFen_module_DataPoints_vertices(void) { return 0; }
void* CSharp_TorveFen_module_DataTriangleFan_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_DataTriangleFan_TriangleCount_get(void) { return 0; }
long CSharp_TorveFen_module_DataTriangleFan_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_DataTriangleFan_removeAll(void) { return 0; }
long CSharp_TorveFen_module_DataTriangleFan_setVertices(void) { return 0; }
long CSharp_TorveFen_module_DataTriangleFan_vertices(void) { return 0; }
void* CSharp_TorveFen_module_DataTriangleStrip_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_DataTriangleStrip_TriangleCount_get(void) { return 0; }
long CSharp_TorveFen_module_DataTriangleStrip_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_DataTriangleStrip_removeAll(void) { return 0; }
long CSharp_TorveFen_module_DataTriangleStrip_setVertices(void) { return 0; }
long CSharp_TorveFen_module_DataTriangleStrip_vertices(void) { return 0; }
void* CSharp_TorveFen_module_Data_SWIGUpcast(void* self) { return self; }
double CSharp_TorveFen_module_EffectColor_AmbientIntensity_get(void) { return 0.0; }
long CSharp_TorveFen_module_EffectColor_AmbientIntensity_set(void) { return 0; }
long CSharp_TorveFen_module_EffectColor_Color_get(void) { return 0; }
long CSharp_TorveFen_module_EffectColor_Color_set(void) { return 0; }
void* CSharp_TorveFen_module_EffectColor_SWIGUpcast(void* self) { return self; }
double CSharp_TorveFen_module_EffectColor_SpecularIntensity_get(void) { return 0.0; }
long CSharp_TorveFen_module_EffectColor_SpecularIntensity_set(void) { return 0; }
long CSharp_TorveFen_module_EffectColor_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectColor_clone(void) { return 0; }
void* CSharp_TorveFen_module_EffectEyeLift_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_EffectEyeLift_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectEyeLift_clone(void) { return 0; }
double CSharp_TorveFen_module_EffectFrontAndBackColor_AmbientIntensity_get(void) { return 0.0; }
long CSharp_TorveFen_module_EffectFrontAndBackColor_AmbientIntensity_set(void) { return 0; }
long CSharp_TorveFen_module_EffectFrontAndBackColor_BackColor_get(void) { return 0; }
long CSharp_TorveFen_module_EffectFrontAndBackColor_FrontColor_get(void) { return 0; }
void* CSharp_TorveFen_module_EffectFrontAndBackColor_SWIGUpcast(void* self) { return self; }
double CSharp_TorveFen_module_EffectFrontAndBackColor_SpecularIntensity_get(void) { return 0.0; }
long CSharp_TorveFen_module_EffectFrontAndBackColor_SpecularIntensity_set(void) { return 0; }
long CSharp_TorveFen_module_EffectFrontAndBackColor_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectFrontAndBackColor_clone(void) { return 0; }
long CSharp_TorveFen_module_EffectFrontAndBackColor_setColor(void) { return 0; }
double CSharp_TorveFen_module_EffectFrontAndBackOpacity_BackOpacity_get(void) { return 0.0; }
double CSharp_TorveFen_module_EffectFrontAndBackOpacity_FrontOpacity_get(void) { return 0.0; }
void* CSharp_TorveFen_module_EffectFrontAndBackOpacity_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_EffectFrontAndBackOpacity_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectFrontAndBackOpacity_clone(void) { return 0; }
long CSharp_TorveFen_module_EffectFrontAndBackOpacity_setOpacity(void) { return 0; }
void* CSharp_TorveFen_module_EffectHalo_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_EffectHalo_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectHalo_clone(void) { return 0; }
long CSharp_TorveFen_module_EffectLighting_Lighting_get(void) { return 0; }
long CSharp_TorveFen_module_EffectLighting_Lighting_set(void) { return 0; }
void* CSharp_TorveFen_module_EffectLighting_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_EffectLighting_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectLighting_clone(void) { return 0; }
void* CSharp_TorveFen_module_EffectLineWidth_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_EffectLineWidth_Width_get(void) { return 0; }
long CSharp_TorveFen_module_EffectLineWidth_Width_set(void) { return 0; }
long CSharp_TorveFen_module_EffectLineWidth_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectLineWidth_clone(void) { return 0; }
double CSharp_TorveFen_module_EffectOpacity_Opacity_get(void) { return 0.0; }
long CSharp_TorveFen_module_EffectOpacity_Opacity_set(void) { return 0; }
void* CSharp_TorveFen_module_EffectOpacity_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_EffectOpacity_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectOpacity_clone(void) { return 0; }
void* CSharp_TorveFen_module_EffectPointSize_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_EffectPointSize_Size_get(void) { return 0; }
long CSharp_TorveFen_module_EffectPointSize_Size_set(void) { return 0; }
long CSharp_TorveFen_module_EffectPointSize_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectPointSize_clone(void) { return 0; }
void* CSharp_TorveFen_module_EffectPolygonOffset_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_EffectPolygonOffset_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectPolygonOffset_clone(void) { return 0; }
double CSharp_TorveFen_module_EffectTexture_AmbientIntensity_get(void) { return 0.0; }
long CSharp_TorveFen_module_EffectTexture_AmbientIntensity_set(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_BorderColor_get(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_BorderColor_set(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_Image_get(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_Image_set(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_MagnificationFilter_get(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_MagnificationFilter_set(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_MinifyingFilter_get(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_MinifyingFilter_set(void) { return 0; }
void* CSharp_TorveFen_module_EffectTexture_SWIGUpcast(void* self) { return self; }
double CSharp_TorveFen_module_EffectTexture_SpecularIntensity_get(void) { return 0.0; }
long CSharp_TorveFen_module_EffectTexture_SpecularIntensity_set(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_WrapMode_get(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_WrapMode_set(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_EffectTexture_clone(void) { return 0; }
long CSharp_TorveFen_module_Effect_EffectType_get(void) { return 0; }
void* CSharp_TorveFen_module_Effect_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_GeometryComponent_initialize(void) { return 0; }
long CSharp_TorveFen_module_GeometryComponent_isInitialized(void) { return 0; }
long CSharp_TorveFen_module_GeometryComponent_version(void) { return 0; }
long CSharp_TorveFen_module_GeometryComponent_versionString(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_PartCount_get(void) { return 0; }
void* CSharp_TorveFen_module_GeometryModel_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_GeometryModel_Transformation_get(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_Transformation_set(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_addPart(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_castFromBaseClass(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_hasPart(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_internal_exportGeometry(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_modelInfo(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_part(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_partIndex(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_polygonIntersect(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_rayIntersect__SWIG_0(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_rayIntersect__SWIG_1(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_regionIntersect(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_removeAllParts(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_removePart(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_renderedPartCount(void) { return 0; }
long CSharp_TorveFen_module_GeometryModel_update(void) { return 0; }
long CSharp_TorveFen_module_HitItem_IntersectionPoint_get(void) { return 0; }
long CSharp_TorveFen_module_HitItem_IntersectionPoint_set(void) { return 0; }
long CSharp_TorveFen_module_HitItem_ItemIndex_get(void) { return 0; }
long CSharp_TorveFen_module_HitItem_ItemIndex_set(void) { return 0; }
long CSharp_TorveFen_module_HitItem_part(void) { return 0; }
long CSharp_TorveFen_module_HitItem_setPart(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_EffectCount_get(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_Intersectable_get(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_Intersectable_set(void) { return 0; }
void* CSharp_TorveFen_module_PartSettings_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_PartSettings_Visible_get(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_Visible_set(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectColor(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectEyeLift(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectFrontAndBackColor(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectFrontAndBackOpacity(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectHalo(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectLighting(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectLineWidth(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectOpacity(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectPointSize(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectPolygonOffset(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_activeEffectTexture(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_addEffect(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_effect(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_effectIndex(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_removeAllEffects(void) { return 0; }
long CSharp_TorveFen_module_PartSettings_removeEffect(void) { return 0; }
long CSharp_TorveFen_module_Part_BoundingBox_get(void) { return 0; }
void* CSharp_TorveFen_module_Part_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_Part_Settings_get(void) { return 0; }
long CSharp_TorveFen_module_Part_Transformation_get(void) { return 0; }
long CSharp_TorveFen_module_Part_Transformation_set(void) { return 0; }
long CSharp_TorveFen_module_Part_data(void) { return 0; }
long CSharp_TorveFen_module_Part_dataIndexedPolylines(void) { return 0; }
long CSharp_TorveFen_module_Part_dataIndexedTriangles(void) { return 0; }
long CSharp_TorveFen_module_Part_dataPoints(void) { return 0; }
long CSharp_TorveFen_module_Part_dataTriangleFan(void) { return 0; }
long CSharp_TorveFen_module_Part_dataTriangleStrip(void) { return 0; }
long CSharp_TorveFen_module_Part_setData(void) { return 0; }
long CSharp_TorveFen_module_Part_setTextureCoordinates(void) { return 0; }
long CSharp_TorveFen_module_Part_textureCoordinates(void) { return 0; }
void* CSharp_TorveFen_module_TextureCoordinates_SWIGUpcast(void* self) { return self; }
long CSharp_TorveFen_module_TextureCoordinates_coordinates(void) { return 0; }
long CSharp_TorveFen_module_TextureCoordinates_setCoordinates(void) { return 0; }
void CSharp_TorveFen_module_delete_Data(void* self) { free(self); }
void CSharp_TorveFen_module_delete_DataGenerator(void* self) { free(self); }
void CSharp_TorveFen_module_delete_DataIndexedPolylines(void* self) { free(self); }
void CSharp_TorveFen_module_delete_DataIndexedTriangles(void* self) { free(self); }
void CSharp_TorveFen_module_delete_DataPoints(void* self) { free(self); }
void CSharp_TorveFen_module_delete_DataTriangleFan(void* self) { free(self); }
void CSharp_TorveFen_module_delete_DataTriangleStrip(void* self) { free(self); }
void CSharp_TorveFen_module_delete_Effect(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectColor(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectEyeLift(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectFrontAndBackColor(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectFrontAndBackOpacity(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectHalo(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectLighting(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectLineWidth(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectOpacity(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectPointSize(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectPolygonOffset(void* self) { free(self); }
void CSharp_TorveFen_module_delete_EffectTexture(void* self) { free(self); }
void CSharp_TorveFen_module_delete_GeometryComponent(void* self) { free(self); }
void CSharp_TorveFen_module_delete_GeometryModel(void* self) { free(self); }
void CSharp_TorveFen_module_delete_HitItem(void* self) { free(self); }
void CSharp_TorveFen_module_delete_Part(void* self) { free(self); }
void CSharp_TorveFen_module_delete_PartPtrArr(void* self) { free(self); }
void CSharp_TorveFen_module_delete_PartSettings(void* self) { free(self); }
void CSharp_TorveFen_module_delete_TextureCoordinates(void* self) { free(self); }
void* CSharp_TorveFen_module_new_DataPoints__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_DataPoints__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_DataTriangleFan__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_DataTriangleFan__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_DataTriangleStrip__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_DataTriangleStrip__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectColor__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectColor__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectEyeLift(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectFrontAndBackColor__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectFrontAndBackColor__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectFrontAndBackOpacity__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectFrontAndBackOpacity__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectHalo(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectLighting__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectLighting__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectLineWidth__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectLineWidth__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectOpacity__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectOpacity__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectPointSize__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectPointSize__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectPolygonOffset(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectTexture__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_EffectTexture__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_GeometryModel(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_HitItem(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_PartSettings(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_Part__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_Part__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_TextureCoordinates__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_TorveFen_module_new_TextureCoordinates__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_UnstructGridModel_SWIGUpcast(void* self) { return self; }
long CSharp_VTFxFileBrowser_CaseCount_get(void) { return 0; }
long CSharp_VTFxFileBrowser_IsLegacyFile_get(void) { return 0; }
long CSharp_VTFxFileBrowser_IsPasswordValid_get(void) { return 0; }
long CSharp_VTFxFileBrowser_UserTextFileCount_get(void) { return 0; }
long CSharp_VTFxFileBrowser_VendorId_get(void) { return 0; }
long CSharp_VTFxFileBrowser_caseDescriptionHtml(void) { return 0; }
long CSharp_VTFxFileBrowser_caseId(void) { return 0; }
long CSharp_VTFxFileBrowser_caseIndex(void) { return 0; }
long CSharp_VTFxFileBrowser_caseName(void) { return 0; }
long CSharp_VTFxFileBrowser_caseSnapshot(void) { return 0; }
long CSharp_VTFxFileBrowser_fileInfo(void) { return 0; }
long CSharp_VTFxFileBrowser_hasValidExpressSignature(void) { return 0; }
long CSharp_VTFxFileBrowser_initialize__SWIG_0(void) { return 0; }
long CSharp_VTFxFileBrowser_initialize__SWIG_1(void) { return 0; }
long CSharp_VTFxFileBrowser_isEncrypted(void) { return 0; }
long CSharp_VTFxFileBrowser_isVTFxFile(void) { return 0; }
long CSharp_VTFxFileBrowser_readTextFile(void) { return 0; }
long CSharp_VTFxFileBrowser_setPassword(void) { return 0; }
long CSharp_VTFxFileBrowser_userTextFileContent(void) { return 0; }
long CSharp_VTFxFileBrowser_userTextFileName(void) { return 0; }
void* CSharp_VTFxMemoryFile_SWIGUpcast(void* self) { return self; }
long CSharp_VTFxMemoryFile_save(void) { return 0; }
long CSharp_VTFxMemoryFile_setFromRawData(void) { return 0; }
long CSharp_VectorSettingsPropertyHandler_applyToVectorSettings(void) { return 0; }
long CSharp_VectorSettingsPropertyHandler_buildProperties(void) { return 0; }
long CSharp_VectorSettingsPropertyHandler_decodeContext(void) { return 0; }
long CSharp_VectorSettingsPropertyHandler_encodeContext(void) { return 0; }
long CSharp_VectorSettingsPropertyHandler_isValidPropertySet(void) { return 0; }
long CSharp_VectorSettingsPropertyHandler_propertySetClassType(void) { return 0; }
long CSharp_VectorSettingsPropertyHandler_propertyValue(void) { return 0; }
long CSharp_VectorSettingsPropertyHandler_setPropertyValue(void) { return 0; }
double CSharp_VectorSettings_ArrowHeadRelativeLength_get(void) { return 0.0; }
long CSharp_VectorSettings_ArrowHeadRelativeLength_set(void) { return 0; }
double CSharp_VectorSettings_ArrowHeadRelativeRadius_get(void) { return 0.0; }
long CSharp_VectorSettings_ArrowHeadRelativeRadius_set(void) { return 0; }
double CSharp_VectorSettings_ArrowShaftRelativeRadius_get(void) { return 0.0; }
long CSharp_VectorSettings_ArrowShaftRelativeRadius_set(void) { return 0; }
double CSharp_VectorSettings_ClampingRangeMaximum_get(void) { return 0.0; }
double CSharp_VectorSettings_ClampingRangeMinimum_get(void) { return 0.0; }
long CSharp_VectorSettings_IsClampingEnabled_get(void) { return 0; }
long CSharp_VectorSettings_IsLengthFilteringEnabled_get(void) { return 0; }
double CSharp_VectorSettings_LengthFilteringMaximum_get(void) { return 0.0; }
double CSharp_VectorSettings_LengthFilteringMinimum_get(void) { return 0.0; }
long CSharp_VectorSettings_ResultInLocalCoordinates_get(void) { return 0; }
long CSharp_VectorSettings_ResultInLocalCoordinates_set(void) { return 0; }
void* CSharp_VectorSettings_SWIGUpcast(void* self) { return self; }
double CSharp_VectorSettings_ScaleFactor_get(void) { return 0.0; }
long CSharp_VectorSettings_ShowInteriorVectors_get(void) { return 0; }
long CSharp_VectorSettings_ShowInteriorVectors_set(void) { return 0; }
long CSharp_VectorSettings_SimpleVectorLineWidth_get(void) { return 0; }
long CSharp_VectorSettings_SimpleVectorLineWidth_set(void) { return 0; }
long CSharp_VectorSettings_SingleVectorColor_get(void) { return 0; }
long CSharp_VectorSettings_SingleVectorColor_set(void) { return 0; }
long CSharp_VectorSettings_VectorColorMode_get(void) { return 0; }
long CSharp_VectorSettings_VectorColorMode_set(void) { return 0; }
long CSharp_VectorSettings_VectorDrawMode_get(void) { return 0; }
long CSharp_VectorSettings_VectorDrawMode_set(void) { return 0; }
long CSharp_VectorSettings_VectorScaleMode_get(void) { return 0; }
long CSharp_VectorSettings_disableClamping(void) { return 0; }
long CSharp_VectorSettings_disableLengthFiltering(void) { return 0; }
long CSharp_VectorSettings_drawMaximumCount(void) { return 0; }
long CSharp_VectorSettings_drawNullVectors(void) { return 0; }
long CSharp_VectorSettings_drawSkipBy(void) { return 0; }
long CSharp_VectorSettings_projectVectorsOnSurface(void) { return 0; }
long CSharp_VectorSettings_setClampingRange(void) { return 0; }
long CSharp_VectorSettings_setDrawMaximumCount(void) { return 0; }
long CSharp_VectorSettings_setDrawNullVectors(void) { return 0; }
long CSharp_VectorSettings_setDrawSkipBy(void) { return 0; }
long CSharp_VectorSettings_setLengthFilteringRange(void) { return 0; }
long CSharp_VectorSettings_setProjectVectorsOnSurface(void) { return 0; }
long CSharp_VectorSettings_setScaleFactor(void) { return 0; }
long CSharp_VectorSettings_setSimpleVectorNullVectorPointSize(void) { return 0; }
long CSharp_VectorSettings_setVectorType(void) { return 0; }
long CSharp_VectorSettings_simpleVectorNullVectorPointSize(void) { return 0; }
long CSharp_VectorSettings_vectorType(void) { return 0; }
void* CSharp_Font_SWIGUpcast(void* self) { return self; }
long CSharp_Font_createNormalFont(void) { return 0; }
long CSharp_Font_createTrueTypeFont(void) { return 0; }
void* CSharp_MarkupPart_SWIGUpcast(void* self) { return self; }
long CSharp_MarkupPart_Transformation_set(void) { return 0; }
void* CSharp_OverlayItem_SWIGUpcast(void* self) { return self; }
void* CSharp_View_SWIGUpcast(void* self) { return self; }
void CSharp_delete_Background(void* self) { free(self); }
void CSharp_delete_Camera(void* self) { free(self); }
void CSharp_delete_CameraAnimation(void* self) { free(self); }
void CSharp_delete_CameraInputHandler(void* self) { free(self); }
void CSharp_delete_CuttingPlane(void* self) { free(self); }
void CSharp_delete_CuttingPlanePropertyHandler(void* self) { free(self); }
void CSharp_delete_Data(void* self) { free(self); }
void CSharp_delete_DataElementSet(void* self) { free(self); }
void CSharp_delete_DataElementSetGenerator(void* self) { free(self); }
void CSharp_delete_DataElementSetItem(void* self) { free(self); }
void CSharp_delete_DataElementSetPtrArray(void* self) { free(self); }
void CSharp_delete_DataGeometry(void* self) { free(self); }
void CSharp_delete_DataPart(void* self) { free(self); }
void CSharp_delete_DataPartDisplacement(void* self) { free(self); }
void CSharp_delete_DataPartVector(void* self) { free(self); }
void CSharp_delete_DataPartVisibility(void* self) { free(self); }
void CSharp_delete_DataReader(void* self) { free(self); }
void CSharp_delete_DataResultDisplacement(void* self) { free(self); }
void CSharp_delete_DataResultScalar(void* self) { free(self); }
void CSharp_delete_DataResultSymmetricTensor(void* self) { free(self); }
void CSharp_delete_DataResultTransformation(void* self) { free(self); }
void CSharp_delete_DataResultVector(void* self) { free(self); }
void CSharp_delete_DataSourceDirectory(void* self) { free(self); }
void CSharp_delete_Error(void* self) { free(self); }
void CSharp_delete_Isosurface(void* self) { free(self); }
void CSharp_delete_IsosurfaceData(void* self) { free(self); }
void CSharp_delete_IsosurfacePropertyHandler(void* self) { free(self); }
void CSharp_delete_Isovolume(void* self) { free(self); }
void CSharp_delete_IsovolumeData(void* self) { free(self); }
void CSharp_delete_OpenGLContextGroup(void* self) { free(self); }
void CSharp_delete_OpenGLInfo(void* self) { free(self); }
void CSharp_delete_OverlayColorLegendPropertyHandler(void* self) { free(self); }
void CSharp_delete_Part(void* self) { free(self); }
void CSharp_delete_PartHitItems(void* self) { free(self); }
void CSharp_delete_PartHitItemsArr(void* self) { free(self); }
void CSharp_delete_PartPtrArr(void* self) { free(self); }
void CSharp_delete_PartSettings(void* self) { free(self); }
void CSharp_delete_PartSettingsPropertyHandler(void* self) { free(self); }
void CSharp_delete_ScalarSettings(void* self) { free(self); }
void CSharp_delete_ScalarSettingsPropertyHandler(void* self) { free(self); }
void CSharp_delete_UnstructGridModel(void* self) { free(self); }
void CSharp_delete_VTFxFileBrowser(void* self) { free(self); }
void CSharp_delete_VTFxMemoryFile(void* self) { free(self); }
void CSharp_delete_VectorSettings(void* self) { free(self); }
void CSharp_delete_VectorSettingsPropertyHandler(void* self) { free(self); }
void CSharp_delete_MarkupPart(void* self) { free(self); }
void CSharp_delete_View(void* self) { free(self); }
void* CSharp_new_MarkupPart(void) { return calloc(1, 256); }
void* CSharp_new_Background__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_new_Background__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_new_CameraAnimation(void) { return calloc(1, 256); }
void* CSharp_new_CuttingPlanePropertyHandler(void) { return calloc(1, 256); }
void* CSharp_new_DataElementSetGenerator(void) { return calloc(1, 256); }
void* CSharp_new_DataElementSetItem__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_new_DataElementSetItem__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_new_DataElementSetItem__SWIG_2(void) { return calloc(1, 256); }
void* CSharp_new_DataElementSetPtrArray__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_new_DataElementSetPtrArray__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_new_DataElementSetPtrArray__SWIG_2(void) { return calloc(1, 256); }
void* CSharp_new_DataGeometry(void) { return calloc(1, 256); }
void* CSharp_new_DataPartDisplacement(void) { return calloc(1, 256); }
void* CSharp_new_DataPartVector(void) { return calloc(1, 256); }
void* CSharp_new_DataPartVisibility(void) { return calloc(1, 256); }
void* CSharp_new_DataReader(void) { return calloc(1, 256); }
void* CSharp_new_Isosurface(void) { return calloc(1, 256); }
void* CSharp_new_IsosurfaceData(void) { return calloc(1, 256); }
void* CSharp_new_IsosurfacePropertyHandler(void) { return calloc(1, 256); }
void* CSharp_new_Isovolume(void) { return calloc(1, 256); }
void* CSharp_new_IsovolumeData(void) { return calloc(1, 256); }
void* CSharp_new_OverlayColorLegendPropertyHandler(void) { return calloc(1, 256); }
void* CSharp_new_PartHitItemsArr__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_new_PartHitItemsArr__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_new_PartHitItemsArr__SWIG_2(void) { return calloc(1, 256); }
void* CSharp_new_PartHitItems__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_new_PartHitItems__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_new_PartPtrArr__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_new_PartPtrArr__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_new_PartPtrArr__SWIG_2(void) { return calloc(1, 256); }
void* CSharp_new_PartSettingsPropertyHandler(void) { return calloc(1, 256); }
void* CSharp_new_ScalarSettingsPropertyHandler(void) { return calloc(1, 256); }
void* CSharp_new_VTFxFileBrowser(void) { return calloc(1, 256); }
void* CSharp_new_VTFxMemoryFile__SWIG_0(void) { return calloc(1, 256); }
void* CSharp_new_VTFxMemoryFile__SWIG_1(void) { return calloc(1, 256); }
void* CSharp_new_VectorSettingsPropertyHandler(void) { return calloc(1, 256); }
long SWIGRegisterIndexOutOfRangeException(void) { return 0; }
long SWIGRegisterOutOfMemoryException(void) { return 0; }
long SWIGRegisterStringCallback(void) { return 0; }
