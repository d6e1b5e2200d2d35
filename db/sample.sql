INSERT INTO 得意先マスター (名称, フリガナ, 取引有り) VALUES
	('山田製作所', 'ヤマダセイサクショ', true), ('旧取引工業', 'キュウトリヒキコウギョウ', false), ('青木精機', 'アオキセイキ', true);
INSERT INTO メーカーマスター (名称) VALUES ('東洋機械'), ('日本精工');
INSERT INTO メーカー部署マスター (名称) VALUES ('設計部'), ('製造部');
INSERT INTO 納入方法マスター (名称) VALUES ('持参'), ('宅配便');
INSERT INTO 工程概要マスター (名称) VALUES ('切削'), ('研磨'), ('塗装');
INSERT INTO 入手資料マスター (名称) VALUES ('図面'), ('CADデータ');
INSERT INTO 得意先担当者マスター (名称) VALUES ('佐藤'), ('鈴木');
INSERT INTO 手配先マスター (名称) VALUES ('社内'), ('外注A社');
INSERT INTO 社員マスター (氏名, 退社日) VALUES ('田中一郎', NULL), ('退職太郎', '2025-03-31'), ('高橋花子', NULL);
