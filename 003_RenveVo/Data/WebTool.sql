-- WebTool.db: the tool tables (ECU, ECUConfig) and the tables of the one ECU (M3D).
-- Built with: sqlite3 WebTool.db < WebTool.sql
-- Columns are read by index (select *), so their order matters. INT and BIT columns come back
-- through Mono.Data.Sqlite as Int32 and Boolean.

CREATE TABLE ECU (Id INT, Name TEXT, Description TEXT, DataLocation TEXT, DataInterface TEXT, Database TEXT);
INSERT INTO ECU VALUES
  (1, 'M3D', 'M3D engine control unit', '', 'DDI.dll', 'Data Source=|DataDirectory|WebTool.db');

CREATE TABLE ECUConfig (ECU INT, Name TEXT, Value TEXT, Tag TEXT);

-- Live data: a request on 0x500 carries the packet's Message byte; the reply on CANId starts
-- with its Filter byte, and every item reads the values from payload byte 1 on.
CREATE TABLE PacketType (Id INT, Tag TEXT, CANId TEXT, DataOffset INT, Filter TEXT, Message TEXT);
INSERT INTO PacketType VALUES
  (1, 'ENGINE_SPEED', '0x5A0', 0, '1', '1'),
  (2, 'ENGINE_LOAD', '0x5A0', 0, '2', '2'),
  (3, 'SENSOR_VOLTAGES', '0x5A0', 0, '3', '3'),
  (4, 'SWITCHES', '0x5A0', 0, '4', '4'),
  (5, 'STATUS', '0x5A0', 0, '5', '5'),
  (6, 'TEMP_IGNITION', '0x5A0', 0, '6', '6'),
  (7, 'ACTUATORS', '0x5A0', 0, '7', '7'),
  (8, 'ADAPTATION', '0x5A0', 0, '8', '8'),
  (9, 'COUNTERS', '0x5A0', 0, '9', '9');

CREATE TABLE DataItems (Id INT, Tag TEXT, Name TEXT, Description TEXT, ParseExpression TEXT, ConversionExpression TEXT, PacketId INT, DefaultUnit TEXT, FormatString TEXT, Interval INT, EnumId INT, EngineeringOnly BIT, UnitAbbreviate BIT);
INSERT INTO DataItems VALUES
  (7, 'N', 'Engine Speed', 'Bytes 1 and 2, high byte first, give 0 to 65535; Convert returns it unscaled.', 'return (((int)data[1])<<8) + ((int)data[2])', 'return (double)data', 1, 'rpm', '0', 250, NULL, 0, 1),
  (8, 'VS', 'Vehicle Speed', 'Single byte scaled by 0.00217014; raw 100 gives 0.217014, raw 255 about 0.5534.', 'return (int)data[1]', 'return (double)data * 0.00217014', 5, 'm/s', '0.0', 250, NULL, 0, 1),
  (9, 'V_TCO_BSW', 'Coolant Temperature Sensor Voltage', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (10, 'V_VBR_BSW', 'Battery Voltage (Main Relay)', 'Big-endian raw from bytes 1 and 2 times 28.9/1024; raw 1024 gives 28.9, raw 512 gives 14.45.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)28.9 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (11, 'V_VBK_BSW', 'Battery Voltage (Key)', 'Big-endian raw from bytes 1 and 2 times 28.9/1024; raw 1024 gives 28.9, raw 512 gives 14.45.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)28.9 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (12, 'V_TIA_BSW', 'Intake Air Temperature Sensor Voltage', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (13, 'V_MAP_SENS_1_BSW', 'MAP Sensor 1 Voltage', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (14, 'V_MAP_SENS_2_BSW', 'MAP Sensor 2 Voltage', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (15, 'V_CRASH_BSW', 'Crash Sensor Voltage', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (16, 'V_PVS_1_BSW', 'Pedal Position Sensor 1 Voltage', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (17, 'V_PVS_2_BSW', 'Pedal Position Sensor 2 Voltage', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (18, 'V_TPS_1_BSW', 'Throttle Position Sensor 1 Voltage', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (19, 'V_TPS_2_BSW', 'Throttle Position Sensor 2 Voltage', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (20, 'V_MODE_SEL_BSW', 'Mode Selector Voltage', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (21, 'LV_REVS', 'Reverse Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (22, 'LV_NEUT', 'Neutral Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (23, 'LV_CS', 'Clutch Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (24, 'LV_START_SWI', 'Start Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (25, 'LV_BLS', 'Brake Light Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (26, 'LV_BTS', 'Brake Test Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (27, 'LV_BRAKE_SWI', 'Brake Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (28, 'LV_RUN_SWI', 'Run Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (29, 'LV_SSW', 'Side Stand Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (30, 'LV_POIL_SWI', 'Oil Pressure Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (31, 'LV_OVER_SWI', 'Tip-Over Switch', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (32, 'AMP', 'Ambient Pressure', 'Big-endian raw divided by 1000; raw 1500 gives 1.5, the top raw 65535 gives 65.535.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data / 1000', 2, 'bar', '0.000', 500, NULL, 0, 1),
  (33, 'MAP_MV', 'Manifold Absolute Pressure', 'Big-endian raw divided by 1000; raw 1500 gives 1.5, the top raw 65535 gives 65.535.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data/1000', 2, 'bar', '0.000', 250, NULL, 0, 1),
  (34, 'MAF_MV', 'Mass Air Flow', '0.015625 is 1/64; raw 640 from bytes 1 and 2 gives 10, raw 65535 about 1024.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data * 0.015625', 2, 'kg/h', '0.0', 250, NULL, 0, 1),
  (35, 'TPS', 'Throttle Position', '400/1024/200 equals 1/512, so raw 512 gives 1 and raw 65535 about 128.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data * (400.0 / 1024 /200)', 2, '%', '0.0', 250, NULL, 0, 1),
  (36, 'N_MAX_THD', 'Maximum Engine Speed Threshold', 'Bytes 1 and 2, high byte first, give 0 to 65535, returned unscaled as a double.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data', 1, 'rpm', '0', NULL, NULL, 0, 1),
  (37, 'IGA_AV_MV', 'Average Ignition Angle', 'Byte 1 maps linearly from -30 at raw 0; raw 64 gives 0, raw 255 about 89.53.', 'return ((int)data[1])', 'return (double)data * 120 / 256 - 30', 6, 'deg', '0.0', 250, NULL, 0, 1),
  (38, 'TI_HOM_INJ_MV', 'Injection Time', 'Raw from bytes 1 and 2 divided by 250000; raw 25000 gives 0.1, raw 65535 about 0.262.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data/250000', 2, 's', '0.00', 250, NULL, 0, 1),
  (39, 'N_SP_IS', 'Idle Speed Setpoint', 'Bytes 1 and 2, high byte first, give 0 to 65535, returned unscaled as a double.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data', 1, 'rpm', '0', 250, NULL, 0, 1),
  (40, 'MFF_AD_ADD_MMV_REL_EXHBK[0]', 'Fuel Adaptation Additive Bank 1', 'Offset so raw 32768 gives 0; raw 0 gives -128, and each raw step adds 1/256.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data * 0.5 / 128 - 128', 8, 'mg/stk', '0.00', 500, NULL, 0, 1),
  (41, 'MFF_AD_FAC_MMV_REL_EXHBK[0]', 'Fuel Adaptation Factor Bank 1', 'Raw 32768 from bytes 1 and 2 gives 0; range is -32 to about 32, step 1/1024.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data / 1024 - 32', 8, '%', '0.00', 500, NULL, 0, 1),
  (42, 'MFF_AD_ADD_MMV_REL_EXHBK[1]', 'Fuel Adaptation Additive Bank 2', 'Offset so raw 32768 gives 0; raw 0 gives -128, and each raw step adds 1/256.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data * 0.5 / 128 - 128', 8, 'mg/stk', '0.00', 500, NULL, 0, 1),
  (43, 'MFF_AD_FAC_MMV_REL_EXHBK[1]', 'Fuel Adaptation Factor Bank 2', 'Raw 32768 from bytes 1 and 2 gives 0; range is -32 to about 32, step 1/1024.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data / 1024 - 32', 8, '%', '0.00', 500, NULL, 0, 1),
  (44, 'VLS_UP_BSW_EXHBK[0]', 'Upstream Lambda Sensor Voltage Bank 1', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (45, 'VLS_UP_BSW_EXHBK[1]', 'Upstream Lambda Sensor Voltage Bank 2', 'Big-endian raw from bytes 1 and 2 times 5/1024; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * ((double)5.0 / 1024)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (46, 'LV_AFR_EXHBK[0]', 'Lambda Control Active Bank 1', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (47, 'LV_AFR_EXHBK[1]', 'Lambda Control Active Bank 2', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (48, 'GR_SEL', 'Selected Gear', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 5, NULL, '0', 250, NULL, 0, 1),
  (49, 'LV_MIL', 'Malfunction Indicator Lamp', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (50, 'INJ_MODE', 'Injection Mode', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 5, NULL, '0', 500, NULL, 0, 1),
  (51, 'MOD_IGA', 'Ignition Mode', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 5, NULL, '0', 500, NULL, 0, 1),
  (52, 'STATE_ENGSTATE', 'Engine State', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 5, NULL, '0', 250, NULL, 0, 1),
  (53, 'LV_SYN_VLD', 'Engine Synchronized', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 4, NULL, '0', 250, 1, 0, 1),
  (54, 'TI_LAM_COR_EXHBK[0]', 'Lambda Correction Bank 1', 'Raw 32768 from bytes 1 and 2 gives 0; range is -32 to about 32, step 1/1024.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data/1024-32.0', 8, '%', '0.00', 250, NULL, 0, 1),
  (55, 'TI_LAM_COR_EXHBK[1]', 'Lambda Correction Bank 2', 'Raw 32768 from bytes 1 and 2 gives 0; range is -32 to about 32, step 1/1024.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data / 1024 - 32.0', 8, '%', '0.00', 250, NULL, 0, 1),
  (56, 'DIST_ACT_MIL', 'Distance With MIL On', 'Bytes 1 and 2 big-endian, multiplied by 1000; raw 5 gives 5000, raw 65535 gives 65535000.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * 1000', 9, 'm', '0', 1000, NULL, 0, 1),
  (58, 'V_TPS_AD_EL_BOL_1', 'Throttle Position Sensor 1 Lower Limit Voltage', 'Same result as times 5/1024, multiplying first; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data*5/1024', 3, 'V', '0.00', 500, NULL, 0, 1),
  (59, 'V_TPS_AD_EL_BOL_2', 'Throttle Position Sensor 2 Lower Limit Voltage', 'Same result as times 5/1024, multiplying first; raw 512 gives 2.5, raw 1023 about 4.995.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * 5 / 1024', 3, 'V', '0.00', 500, NULL, 0, 1),
  (60, 'ENG_HOUR', 'Engine Hours', 'Raw from bytes 1 and 2 times 360; raw 10 gives 3600, raw 65535 gives 23592600.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * 360', 9, 's', '0.0', 1000, NULL, 0, 1),
  (61, 'TQ_AV', 'Average Torque', 'Offset so raw 32768 gives 0; raw 0 gives -1024, and each raw step adds 1/32.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * 32 / 1024 - 1024', 2, 'Nm', '0.0', 250, NULL, 0, 1),
  (62, 'FAC_TQ_REQ', 'Torque Request Factor', '32/1024/1024 is 1/32768, so raw 32768 gives 1 and raw 65535 just under 2.', 'return (((int)data[1]) << 8) + ((int)data[2])', 'return (double)data * 32 / 1024 / 1024', 2, NULL, '0.000', 250, NULL, 0, 1),
  (63, 'STATE_EFP', 'Fuel Pump State', 'Byte 1 only, 0 to 255; Convert returns it widened to double without scaling.', 'return ((int)data[1])', 'return (int)data', 5, NULL, '0', 500, NULL, 0, 1),
  (64, 'LV_WAL_1', 'Warning Lamp 1', 'Byte 1 only, 0 to 255; Convert returns it widened to double without scaling.', 'return ((int)data[1])', 'return (int)data', 4, NULL, '0', 250, 1, 0, 1),
  (65, 'LV_WAL_2', 'Warning Lamp 2', 'Byte 1 only, 0 to 255; Convert returns it widened to double without scaling.', 'return ((int)data[1])', 'return (int)data', 4, NULL, '0', 250, 1, 0, 1),
  (66, 'LV_CUT_OUT', 'Fuel Cut-Out', 'Byte 1 only, 0 to 255; Convert returns it widened to double without scaling.', 'return ((int)data[1])', 'return (int)data', 4, NULL, '0', 250, 1, 0, 1),
  (68, 'CTR_CLR_FMY', 'Fault Memory Clear Counter', 'Only byte 1 is read, giving 0 to 255; data must hold at least two bytes.', 'return ((int)data[1])', 'return (double)data', 5, NULL, '0', NULL, NULL, 1, 1),
  (69, 'C_N_OP_LIM_1', 'Engine Speed Operating Limit 1', 'Bytes 1 and 2, high byte first, give 0 to 65535, returned unscaled as a double.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data', 1, 'rpm', '0', NULL, NULL, 0, 1),
  (70, 'C_N_OP_LIM_2', 'Engine Speed Operating Limit 2', 'Bytes 1 and 2, high byte first, give 0 to 65535, returned unscaled as a double.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data', 1, 'rpm', '0', NULL, NULL, 0, 1),
  (71, 'C_N_OP_LIM_3', 'Engine Speed Operating Limit 3', 'Bytes 1 and 2, high byte first, give 0 to 65535, returned unscaled as a double.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data', 1, 'rpm', '0', NULL, NULL, 0, 1),
  (72, 'C_N_OP_LIM_4', 'Engine Speed Operating Limit 4', 'Bytes 1 and 2, high byte first, give 0 to 65535, returned unscaled as a double.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data', 1, 'rpm', '0', NULL, NULL, 0, 1),
  (73, 'C_N_OP_LIM_5', 'Engine Speed Operating Limit 5', 'Bytes 1 and 2, high byte first, give 0 to 65535, returned unscaled as a double.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data', 1, 'rpm', '0', NULL, NULL, 0, 1),
  (74, 'C_N_OP_LIM_6', 'Engine Speed Operating Limit 6', 'Bytes 1 and 2, high byte first, give 0 to 65535, returned unscaled as a double.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data', 1, 'rpm', '0', NULL, NULL, 0, 1),
  (75, 'CPPWM_CPS', 'Canister Purge Duty Cycle', 'Byte 1 scaled by 100/256; raw 128 gives 50, raw 255 gives about 99.61.', 'return ((int)data[1])', 'return ((double)data * 100 / 256)', 7, '%', '0.0', 250, NULL, 0, 1),
  (76, 'FACTORY_CODE[4]', 'Factory Code', 'Byte 1 only, 0 to 255; Convert returns it widened to double without scaling.', 'return ((int)data[1])', 'return (int)data', 5, NULL, '0', NULL, NULL, 1, 1),
  (77, 'IGA_CYL_KNK_CYL[0]', 'Knock Ignition Angle Cylinder 1', 'Byte 1 maps linearly from -30 at raw 0; raw 64 gives 0, raw 255 about 89.53.', 'return ((int)data[1])', 'return (double)data * 120 / 256 - 30', 6, 'deg', '0.0', 250, NULL, 0, 1),
  (78, 'IGA_CYL_KNK_CYL[1]', 'Knock Ignition Angle Cylinder 2', 'Byte 1 maps linearly from -30 at raw 0; raw 64 gives 0, raw 255 about 89.53.', 'return ((int)data[1])', 'return (double)data*120/256-30', 6, 'deg', '0.0', 250, NULL, 0, 1),
  (79, 'IGA_SLOW_KNK_CYL[0]', 'Slow Knock Ignition Angle Cylinder 1', 'Byte 1 maps linearly from -30 at raw 0; raw 64 gives 0, raw 255 about 89.53.', 'return ((int)data[1])', 'return (double)data * 120 / 256 - 30', 6, 'deg', '0.0', 250, NULL, 0, 1),
  (80, 'IGA_SLOW_KNK_CYL[1]', 'Slow Knock Ignition Angle Cylinder 2', 'Byte 1 maps linearly from -30 at raw 0; raw 64 gives 0, raw 255 about 89.53.', 'return ((int)data[1])', 'return (double)data * 120 / 256 - 30', 6, 'deg', '0.0', 250, NULL, 0, 1),
  (81, 'KNKS_CYL[0]', 'Knock Sensor Signal Cylinder 1', 'Bytes 1 and 2 big-endian, times 0.00488; raw 1000 gives 4.88, raw 1024 about 4.997.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return ((double)data * 0.00488)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (82, 'KNKS_CYL[1]', 'Knock Sensor Signal Cylinder 2', 'Bytes 1 and 2 big-endian, times 0.00488; raw 1000 gives 4.88, raw 1024 about 4.997.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return ((double)data * 0.00488)', 3, 'V', '0.00', 500, NULL, 0, 1),
  (83, 'LSHPWM_DOWN_EXHBK[0]', 'Downstream Lambda Heater Duty Cycle Bank 1', 'Byte 1 times 0.39062; raw 128 gives about 50, raw 255 about 99.61.', 'return ((int)data[1])', 'return ((double)data * 0.39062)', 7, '%', '0.0', 500, NULL, 0, 1),
  (84, 'LSHPWM_DOWN_EXHBK [1]', 'Downstream Lambda Heater Duty Cycle Bank 2', 'Byte 1 times 0.39062; raw 128 gives about 50, raw 255 about 99.61.', 'return ((int)data[1])', 'return ((double)data * 0.39062)', 7, '%', '0.0', 500, NULL, 0, 1),
  (85, 'LSHPWM_UP_EXHBK[0]', 'Upstream Lambda Heater Duty Cycle Bank 1', 'Byte 1 times 0.39062; raw 128 gives about 50, raw 255 about 99.61.', 'return ((int)data[1])', 'return ((double)data * 0.39062)', 7, '%', '0.0', 500, NULL, 0, 1),
  (86, 'LSHPWM_UP_EXHBK [1]', 'Upstream Lambda Heater Duty Cycle Bank 2', 'Byte 1 times 0.39062; raw 128 gives about 50, raw 255 about 99.61.', 'return ((int)data[1])', 'return ((double)data * 0.39062)', 7, '%', '0.0', 500, NULL, 0, 1),
  (87, 'LV_CRASH', 'Crash Detected', 'Byte 1 only, 0 to 255; Convert returns it widened to double without scaling.', 'return ((int)data[1])', 'return (int)data', 4, NULL, '0', 250, 1, 0, 1),
  (88, 'LV_MAIN_RLY', 'Main Relay', 'Byte 1 only, 0 to 255; Convert returns it widened to double without scaling.', 'return ((int)data[1])', 'return (int)data', 4, NULL, '0', 250, 1, 0, 1),
  (89, 'LV_STARTER', 'Starter Relay', 'Byte 1 only, 0 to 255; Convert returns it widened to double without scaling.', 'return ((int)data[1])', 'return (int)data', 4, NULL, '0', 250, 1, 0, 1),
  (90, 'LV_WG', 'Wastegate Active', 'Byte 1 only, 0 to 255; Convert returns it widened to double unscaled.', 'return ((int)data[1])', 'return (int)data', 4, NULL, '0', 250, 1, 0, 1),
  (91, 'MAIN_HW_NUMBER[16]', 'Main Hardware Number', 'Byte 1 only, 0 to 255; Convert returns it widened to double without scaling.', 'return ((int)data[1])', 'return (int)data', 5, NULL, '0', NULL, NULL, 1, 1),
  (92, 'N_OP_RG_1_MIN', 'Operating Time Speed Range 1', 'N_OP_RG_1_MIN Raw from bytes 1 and 2 (high byte first) times 60; raw 100 gives 6000, raw 65535 gives 3932100.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data*60', 9, 's', '0', 1000, NULL, 0, 1),
  (93, 'N_OP_RG_2_MIN', 'Operating Time Speed Range 2', 'N_OP_RG_2_MIN Raw from bytes 1 and 2 (high byte first) times 60; raw 100 gives 6000, raw 65535 gives 3932100.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data*60', 9, 's', '0', 1000, NULL, 0, 1),
  (94, 'N_OP_RG_3_MIN', 'Operating Time Speed Range 3', 'N_OP_RG_3_MIN Raw from bytes 1 and 2 (high byte first) times 60; raw 100 gives 6000, raw 65535 gives 3932100.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data*60', 9, 's', '0', 1000, NULL, 0, 1),
  (95, 'N_OP_RG_4_MIN', 'Operating Time Speed Range 4', 'N_OP_RG_4_MIN Raw from bytes 1 and 2 (high byte first) times 60; raw 100 gives 6000, raw 65535 gives 3932100.', 'return ((int)data[1] << 8) + ((int)data[2])', 'return (double)data*60', 9, 's', '0', 1000, NULL, 0, 1),
  (96, 'N_OP_RG_5_MIN', 'Operating Time Speed Range 5', 'Big-endian word from bytes 1 and 2; byte 0 is skipped, so fewer than three bytes throws. Scales by 60: raw 258 (0x01,0x02) gives 15480.', 'return (data[1] << 8) + data[2]', 'return data * 60', 9, 's', '0', 1000, NULL, 0, 1),
  (97, 'N_OP_RG_6_MIN', 'Operating Time Speed Range 6', 'Big-endian word from bytes 1 and 2; byte 0 is skipped, so fewer than three bytes throws. Scales by 60: raw 258 (0x01,0x02) gives 15480.', 'return (data[1] << 8) + data[2]', 'return data * 60', 9, 's', '0', 1000, NULL, 0, 1),
  (98, 'PRS_UP_THR', 'Pressure Upstream Throttle', 'Big-endian word from bytes 1 and 2; byte 0 is skipped, so fewer than three bytes throws. Divides by 1000.0 so the result keeps its fraction: raw 1500 gives 1.5.', 'return (data[1] << 8) + data[2]', 'return data / 1000.0', 2, 'bar', '0.000', 250, NULL, 0, 1),
  (99, 'PRS_UP_THR_SP', 'Pressure Upstream Throttle Setpoint', 'Big-endian word from bytes 1 and 2; byte 0 is skipped, so fewer than three bytes throws. Divides by 1000.0 so the result keeps its fraction: raw 2500 gives 2.5.', 'return (data[1] << 8) + data[2]', 'return data / 1000.0', 2, 'bar', '0.000', 250, NULL, 0, 1),
  (100, 'PV', 'Pedal Position', 'Big-endian word from bytes 1 and 2; byte 0 is skipped, so fewer than three bytes throws. Raw 1024 gives about 99.99, and the maximum 65535 gives about 6399.5.', 'return (data[1] << 8) + data[2]', 'return data * 0.09765', 2, '%', '0.0', 250, NULL, 0, 1),
  (102, 'LV_CFA[0]', 'Cylinder 1 Cut-Off Active', 'Single unsigned byte at index 1, range 0 to 255; data needs at least two bytes. Passes the raw byte through unscaled.', 'return data[1]', 'return data', 4, NULL, '0', 250, 1, 0, 1),
  (106, 'TCO', 'Coolant Temperature', 'Single unsigned byte at index 1; data needs at least two bytes. Offset of -40 gives a range of -40 to 215: raw 0 gives -40, raw 130 gives 90.', 'return data[1]', 'return data - 40', 6, 'degC', '0', 500, NULL, 0, 1),
  (107, 'TIA', 'Intake Air Temperature', 'Single unsigned byte at index 1; data needs at least two bytes. Offset of -40 gives a range of -40 to 215: raw 0 gives -40, raw 65 gives 25.', 'return data[1]', 'return data - 40', 6, 'degC', '0', 500, NULL, 0, 1),
  (108, 'V_AMP_BSW', 'Ambient Pressure Sensor Voltage', 'Big-endian word from bytes 1 and 2; byte 0 is skipped, so fewer than three bytes throws. Raw 1024 gives about 4.997; the factor is close to 5 divided by 1024.', 'return (data[1] << 8) + data[2]', 'return data * 0.00488', 3, 'V', '0.00', 500, NULL, 0, 1),
  (109, 'V_PRS_UP_THR_BSW', 'Upstream Throttle Pressure Sensor Voltage', 'Big-endian word from bytes 1 and 2; byte 0 is skipped, so fewer than three bytes throws. Raw 1024 gives about 4.997; the factor is close to 5 divided by 1024.', 'return (data[1] << 8) + data[2]', 'return data * 0.00488', 3, 'V', '0.00', 500, NULL, 0, 1),
  (111, 'VLS_DOWN_BSW_EXHBK[0]', 'Downstream Lambda Sensor Voltage Bank 1', 'Big-endian word from bytes 1 and 2; byte 0 is skipped, so fewer than three bytes throws. Raw 512 gives about 2.499; the factor is close to 5 divided by 1024.', 'return (data[1] << 8) + data[2]', 'return data * 0.00488', 3, 'V', '0.00', 500, NULL, 0, 1),
  (112, 'VLS_DOWN_BSW_EXHBK[1]', 'Downstream Lambda Sensor Voltage Bank 2', 'Big-endian word from bytes 1 and 2; byte 0 is skipped, so fewer than three bytes throws. Raw 512 gives about 2.499; the factor is close to 5 divided by 1024.', 'return (data[1] << 8) + data[2]', 'return data * 0.00488', 3, 'V', '0.00', 500, NULL, 0, 1),
  (114, 'WGPWM', 'Wastegate Duty Cycle', 'Single unsigned byte at index 1; data needs at least two bytes. Raw 255 gives about 99.61, so the full byte range spans 0 to just under 100.', 'return data[1]', 'return data * 0.39062', 7, '%', '0.0', 250, NULL, 0, 1),
  (115, 'DIST', 'Total Distance', 'Raw 50 gives 5000; raw 1000 gives 100000. Bytes 1 to 4 form a big-endian signed 32-bit value; byte 0 is not read.', 'return (((int)data[1]) << 24) + (((int)data[2]) << 16) + (((int)data[3]) << 8) + ((int)data[4])', 'return (double)data * 100', 9, 'm', '0.0', 1000, NULL, 0, 1);

CREATE TABLE Enums (EnumId INT, Value INT, Display TEXT);
INSERT INTO Enums VALUES
  (1, 0, 'Off'),
  (1, 1, 'On');

CREATE TABLE UnitType (Id INT, Name TEXT, DisplayText TEXT);
INSERT INTO UnitType VALUES
  (1, 'RotationalSpeed', 'Rotational Speed'),
  (2, 'Temperature', 'Temperature'),
  (3, 'Pressure', 'Pressure'),
  (4, 'Voltage', 'Voltage'),
  (5, 'Speed', 'Speed'),
  (6, 'Time', 'Time'),
  (7, 'Distance', 'Distance'),
  (8, 'Angle', 'Angle'),
  (9, 'Percent', 'Percent'),
  (10, 'Torque', 'Torque'),
  (11, 'MassFlow', 'Mass Flow'),
  (12, 'FuelMass', 'Fuel Mass');

CREATE TABLE Unit (Id INT, Name TEXT, Description TEXT, DisplayText TEXT, Abbreviation TEXT, UnitType TEXT);
INSERT INTO Unit VALUES
  (1, 'rpm', 'Revolutions per minute', 'RPM', 'rpm', 'RotationalSpeed'),
  (2, 'degC', 'Degrees Celsius', 'degrees Celsius', '°C', 'Temperature'),
  (3, 'degF', 'Degrees Fahrenheit', 'degrees Fahrenheit', '°F', 'Temperature'),
  (4, 'bar', 'Bar', 'bar', 'bar', 'Pressure'),
  (5, 'Pa', 'Pascal', 'pascals', 'Pa', 'Pressure'),
  (6, 'V', 'Volt', 'volts', 'V', 'Voltage'),
  (7, 'm/s', 'Metres per second', 'metres per second', 'm/s', 'Speed'),
  (8, 's', 'Second', 'seconds', 's', 'Time'),
  (9, 'm', 'Metre', 'metres', 'm', 'Distance'),
  (10, 'deg', 'Degree of crank angle', 'degrees', '°', 'Angle'),
  (11, '%', 'Percent', 'percent', '%', 'Percent'),
  (12, 'Nm', 'Newton metre', 'newton metres', 'Nm', 'Torque'),
  (13, 'kg/h', 'Kilograms per hour', 'kilograms per hour', 'kg/h', 'MassFlow'),
  (14, 'mg/stk', 'Milligrams per stroke', 'milligrams per stroke', 'mg/stk', 'FuelMass');

CREATE TABLE UnitSystems (Id INT, Name TEXT, UnitSystemTableName TEXT, DisplayName TEXT);
INSERT INTO UnitSystems VALUES
  (1, 'Metric', 'MetricUnits', 'Metric'),
  (2, 'English', 'EnglishUnits', 'English');

CREATE TABLE MetricUnits (Id INT, UnitType TEXT, UnitName TEXT);
INSERT INTO MetricUnits VALUES
  (1, 'RotationalSpeed', 'rpm'),
  (2, 'Temperature', 'degC'),
  (3, 'Pressure', 'bar'),
  (4, 'Voltage', 'V'),
  (5, 'Speed', 'm/s'),
  (6, 'Time', 's'),
  (7, 'Distance', 'm'),
  (8, 'Angle', 'deg'),
  (9, 'Percent', '%'),
  (10, 'Torque', 'Nm'),
  (11, 'MassFlow', 'kg/h'),
  (12, 'FuelMass', 'mg/stk');

CREATE TABLE EnglishUnits (Id INT, UnitType TEXT, UnitName TEXT);
INSERT INTO EnglishUnits VALUES
  (1, 'RotationalSpeed', 'rpm'),
  (2, 'Temperature', 'degF'),
  (3, 'Pressure', 'bar'),
  (4, 'Voltage', 'V'),
  (5, 'Speed', 'm/s'),
  (6, 'Time', 's'),
  (7, 'Distance', 'm'),
  (8, 'Angle', 'deg'),
  (9, 'Percent', '%'),
  (10, 'Torque', 'Nm'),
  (11, 'MassFlow', 'kg/h'),
  (12, 'FuelMass', 'mg/stk');

CREATE TABLE UnitConversion (Id INT, FromTag TEXT, ToTag TEXT, Description TEXT, Expression TEXT);
INSERT INTO UnitConversion VALUES
  (1, 'degC', 'degF', 'Celsius to Fahrenheit: 100 gives 212, and -40 stays -40.', 'return value * 9.0 / 5.0 + 32.0'),
  (2, 'Pa', 'bar', 'Multiplies by 1e-05: an input of 100000 becomes 1.', 'return value * 1e-05');

CREATE TABLE UnitScale (Id INT, TagName TEXT, DisplayName TEXT, Abbreviation TEXT, Expression TEXT, ReplaceDisplay BIT);
INSERT INTO UnitScale VALUES
  (1, 'KILO', 'Kilo', 'k', 'return value / 1000.0', 0),
  (2, 'HECTO', 'Hecto', 'h', 'return value / 100.0', 0),
  (3, 'MPS_TO_KPH', 'Kilometres per Hour', 'km/h', 'return value * 3.6', 1),
  (4, 'MILLI', 'Milli', 'm', 'return value * 1000.0', 0),
  (5, 'MINUTES', 'Minutes', 'min', 'return value / 60.0', 1),
  (6, 'S_TO_MS', 'Milliseconds', 'ms', 'return value * 1000.0', 1),
  (7, 'HOURS', 'Hours', 'h', 'return value / 3600.0', 1);

CREATE TABLE Modifier (Id INT, DataItemName TEXT, UnitSystem TEXT, ForcedUnit TEXT, Scale TEXT);
INSERT INTO Modifier VALUES
  (1, 'VS', '*', NULL, 'MPS_TO_KPH'),
  (2, 'TI_HOM_INJ_MV', '*', NULL, 'S_TO_MS'),
  (3, 'ENG_HOUR', '*', NULL, 'HOURS'),
  (4, 'DIST', '*', NULL, 'KILO'),
  (5, 'DIST_ACT_MIL', '*', NULL, 'KILO'),
  (6, 'N_OP_RG_1_MIN', '*', NULL, 'MINUTES'),
  (7, 'N_OP_RG_2_MIN', '*', NULL, 'MINUTES'),
  (8, 'N_OP_RG_3_MIN', '*', NULL, 'MINUTES'),
  (9, 'N_OP_RG_4_MIN', '*', NULL, 'MINUTES'),
  (10, 'N_OP_RG_5_MIN', '*', NULL, 'MINUTES'),
  (11, 'N_OP_RG_6_MIN', '*', NULL, 'MINUTES');

CREATE TABLE Config (Id INT, Tag TEXT, Value TEXT);
INSERT INTO Config VALUES
  (1, 'Version', '1.0'),
  (2, 'DDI_Build', '2024-01-15 12:00:00');

CREATE TABLE TroubleCodes (PCode TEXT, Description TEXT);
INSERT INTO TroubleCodes VALUES
  ('P0101', 'Mass or Volume Air Flow Circuit Range/Performance'),
  ('P0107', 'Manifold Absolute Pressure Circuit Low Input'),
  ('P0108', 'Manifold Absolute Pressure Circuit High Input'),
  ('P0112', 'Intake Air Temperature Circuit Low Input'),
  ('P0113', 'Intake Air Temperature Circuit High Input'),
  ('P0117', 'Engine Coolant Temperature Circuit Low Input'),
  ('P0118', 'Engine Coolant Temperature Circuit High Input'),
  ('P0122', 'Throttle Position Sensor A Circuit Low Input'),
  ('P0123', 'Throttle Position Sensor A Circuit High Input'),
  ('P0130', 'O2 Sensor Circuit (Bank 1 Sensor 1)'),
  ('P0201', 'Injector Circuit - Cylinder 1'),
  ('P0202', 'Injector Circuit - Cylinder 2'),
  ('P0217', 'Engine Overtemperature Condition'),
  ('P0230', 'Fuel Pump Primary Circuit'),
  ('P0300', 'Random/Multiple Cylinder Misfire Detected'),
  ('P0325', 'Knock Sensor 1 Circuit'),
  ('P0335', 'Crankshaft Position Sensor A Circuit'),
  ('P0500', 'Vehicle Speed Sensor'),
  ('P0562', 'System Voltage Low'),
  ('P0563', 'System Voltage High'),
  ('P0650', 'Malfunction Indicator Lamp Control Circuit');
