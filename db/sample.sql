-- A few rows for a fresh install, so that medicines can be found and prescribed (jobs 6 to 9). A
-- hospital loads its own catalogue and shortcuts instead. Load it after db/schema.sql:
--   psql -h 127.0.0.1 -U postgres -d patientcount -f db/sample.sql

-- itemtypeid 1 goes on the prescription sheet, any other type on the consultation sheet.
INSERT INTO tb_item (itemcode, itemname, itemproperties, itemlevel, itemunit, itemuse, itemusermanual, itemtypeid) VALUES
('PARA500', 'Paracetamol 500', 'Paracetamol', '500mg', 'Viên', 'Uống', 'Sau ăn', 1),
('AMOX500', 'Amoxicillin 500', 'Amoxicillin', '500mg', 'Viên', 'Uống', 'Trước ăn 1 giờ', 1),
('VITC500', 'Vitamin C 500', 'Acid ascorbic', '500mg', 'Viên', 'Uống', 'Sau ăn sáng', 2);

-- shortcuttype 1: dose; 2: usage.
INSERT INTO tb_shortcut (shortcutcode, shortcutvalue, shortcuttype) VALUES
('2L1V', 'Ngày 2 lần, mỗi lần 1 viên', 1),
('3L1V', 'Ngày 3 lần, mỗi lần 1 viên', 1),
('1L1V', 'Ngày 1 lần, mỗi lần 1 viên', 1),
('SA', 'Sau ăn', 2),
('TA', 'Trước ăn 30 phút', 2),
('KS', 'Khi sốt trên 38,5°C, cách nhau ít nhất 4 giờ', 2);
